// Issue: stage battle (scene "battle").
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Taps the first entry of csBattleManager's panelScs through the two-argument Tap, so a true
    /// flag is a right tap and false a wrong one.
    /// </summary>
    static void Tap(bool right) { Tap(csBattleManager.Inst.panelScs[0], right); }

    /// <summary>
    /// The tests below treat slots 0–5 as the party's side and 6–11 as the enemies' side; an empty
    /// slot reads as null.
    /// </summary>
    static csUnit[] Cells { get { return csGrid.Inst.GridUnits; } }
    /// <summary>
    /// Reads a named member through Scenes.Get and casts it to GameObject, so a member of another
    /// type throws InvalidCastException here, not in the assertion.
    /// </summary>
    static GameObject Field(object owner, string name) { return (GameObject)Scenes.Get(owner, name); }
    /// <summary>
    /// The result label of csBattleStat; the tests expect "Victory" after a win and "Loss" after a
    /// defeat.
    /// </summary>
    static UILabel Result { get { return (UILabel)Scenes.Get(csBattleStat.Inst, "victoryLbl"); } }

    /// <summary>
    /// Seeds the save so the stage just cleared comes right before this one: CLEAR_STAGE is chapter
    /// * 10 + stage + 1, so (0, 1) gives 2 and (0, 2) gives 3. EVENT is chapter + 1. The caller's
    /// seed runs last and can overwrite either value.
    /// </summary>
    void OpenBattle(int chapter, int stage, System.Action<csData> seed = null)
    {
        OpenLobby(d =>
        {
            d.Set(csWords.CLEAR_STAGE, chapter * 10 + stage + 1);
            d.Set(csWords.EVENT, chapter + 1);
            if (seed != null) seed(d);
        });
        StartStage(chapter, stage);
        Assert.Equal("battle", Headless.LoadedScene);
    }

    /// <summary>Taps right whenever the party can fight, until the result shows.</summary>
    static void PlayToTheEnd(int gap = 0)
    {
        // The 5000-pass cap ends the loop even if the battle never reaches OVER. A tap is made
        // only in FIGHT, followed by gap frames, while every other state just advances one frame.
        for (int i = 0; i < 5000 && csBattleStat.Inst.gState != csBattleStat.GAME_STATE.OVER; i++)
        {
            if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.FIGHT) { Tap(true); Headless.Step(gap); }
            else Headless.Step(1);
        }
    }

    [Fact]
    public void ThePartyDeploysAndTheFirstWaveWalksIn()
    {
        // The potion entry seeded here must read 0 once the stage has started; the default party
        // fills slots 4 and 5 only.
        OpenBattle(0, 1, d => d.Set(csWords.POTION + 1, 114));
        csUnit hero = Cells[5];
        Assert.Equal(0, (int)hero.classID);
        Assert.Equal(0, csData.Inst.GetInt(csWords.POTION + 1));
        Assert.Equal("0_wlk_e", hero.TkAnim.clipName);
        Assert.Equal("w_1(Clone)", hero.GetRightHand().GetChild(0).name);
        Assert.True(hero.GetStatSc().MHP > 55);
        Assert.NotNull(Cells[4]);
        Assert.Null(Cells[0]);
        Assert.All(Enumerable.Range(6, 6), i => Assert.Null(Cells[i]));
        Assert.Equal(6, csBattleStat.Inst.NumOfEnemy);
        Assert.Equal(csBattleStat.GAME_STATE.MOVE, csBattleStat.Inst.gState);

        // Battle tests run 2.5 seconds after opening so the first wave has filled slots 6–11 and
        // the state has moved from MOVE to FIGHT.
        Headless.Run(2.5f);
        Assert.All(Enumerable.Range(6, 6), i => Assert.NotNull(Cells[i]));
        Assert.Equal(csBattleStat.GAME_STATE.FIGHT, csBattleStat.Inst.gState);
        // A freshly spawned enemy's maximum HP equals the first field of GetEnemyStat(1).
        Assert.Equal(int.Parse(csData.Inst.GetEnemyStat(1)[0]), Cells[6].GetStatSc().MHP);
        Assert.True(Headless.Errors.Count == 0, string.Join("\n", Headless.Errors));
    }

    [Fact]
    public void ARightTapAttacksAndAWrongTapOrTimeLetsTheEnemiesStrike()
    {
        // PartyOfFour fills slots 0–3, which the party HP sums below read.
        OpenBattle(0, 1, PartyOfFour);
        Headless.Run(2.5f);
        int enemyHp = Enumerable.Range(6, 6).Sum(i => Cells[i].GetStatSc().CHP);
        // Each of three right taps must land; the combo counter Highest then reads 3.
        for (int i = 0; i < 3; i++) Assert.True(RightTapStrikesWithTheHead(csBattleManager.Inst.panelScs[0]));
        Headless.Step(1);
        Assert.Equal(3, csBattleStat.Inst.Highest);
        // An enemy killed by the taps leaves a null slot, so it counts as 0 HP instead of being
        // dereferenced.
        Assert.True(Enumerable.Range(6, 6).Sum(i => Cells[i] ? Cells[i].GetStatSc().CHP : 0) < enemyHp);

        int partyHp = Enumerable.Range(0, 4).Sum(i => Cells[i].GetStatSc().CHP);
        // A wrong tap resets Highest to 0 and lets the enemies hit the party within ten frames.
        Tap(false);
        Headless.Step(10);
        Assert.Equal(0, csBattleStat.Inst.Highest);
        int afterWrong = Enumerable.Range(0, 4).Sum(i => Cells[i].GetStatSc().CHP);
        Assert.True(afterWrong < partyHp);

        // With no further taps, 1.5 seconds is enough for the enemies to strike again without any
        // input.
        Headless.Run(1.5f);
        Assert.True(Enumerable.Range(0, 4).Sum(i => Cells[i].GetStatSc().CHP) < afterWrong);
    }

    [Fact]
    public void SixteenRightTapsFireThePartysSkills()
    {
        OpenBattle(5, 1);
        Headless.Run(2.5f);
        // Fifteen right taps leave the skill pool empty; only the sixteenth fires the skills,
        // resets SkillTime to 0 and puts objects in the pool.
        for (int i = 0; i < 15; i++) Tap(true);
        Assert.Empty(csObjectPool.Inst.skill.pooledObjects);
        Tap(true);
        Assert.Equal(0f, csGaugeManager.Inst.SkillTime);
        Assert.NotEmpty(csObjectPool.Inst.skill.pooledObjects);
    }

    [Fact]
    public void SkillsHitOrHelpAsTheirTargetSays()
    {
        OpenBattle(0, 1, d =>
        {
            // Party slot 2 is given class 46 and skill 46 is discovered, so its skill is in play
            // for the check below.
            d.Set(csWords.SKILL_LEVEL + 0, 3);
            d.Set(csWords.CLASS + 2, 46);
            d.DiscoverSkill(46);
        });
        Headless.Run(2.5f);
        // With TimeCal stopped, SkillAttack is started directly below instead of being left to the
        // gauge.
        csGaugeManager.Inst.StopCoroutine("TimeCal");
        // Both party units drop to 5 HP so a heal shows as 5 plus GetSkillPower(13, 1).
        Cells[5].GetStatSc().CHP = 5;
        Cells[4].GetStatSc().CHP = 5;
        int enemyHp = Cells[6].GetStatSc().CHP;
        csSkillAttack.Inst.StartCoroutine("SkillAttack");
        Headless.Run(1f);
        Assert.Equal(5 + csData.Inst.GetSkillPower(13, 1), Cells[4].GetStatSc().CHP);
        // The enemy in slot 6 has either lost HP or died, which leaves the slot null.
        Assert.True(!Cells[6] || Cells[6].GetStatSc().CHP < enemyHp);
        Assert.Equal(5 + csData.Inst.GetSkillPower(13, 1), Cells[5].GetStatSc().CHP);
    }

    [Fact]
    public void SixWavesEndInVictoryAndTheResultIsSaved()
    {
        // CLEAR_STAGE is seeded as 3 here, so the value of 4 checked after the win shows that
        // clearing advances it by one.
        OpenBattle(0, 2);
        bool bossSeen = false;
        for (int i = 0; i < 5000 && csBattleStat.Inst.gState != csBattleStat.GAME_STATE.OVER; i++)
        {
            // Slot 10 is checked on every pass because the boss only appears in a later wave.
            if (Cells[10] && Cells[10].IsBoss) bossSeen = true;
            if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.FIGHT) Tap(true);
            else Headless.Step(1);
        }
        Assert.True(bossSeen);
        Assert.Equal("Victory", Result.text);
        Assert.Equal("6/6", ((UILabel)Scenes.Get(csBattleManager.Inst, "waveLbl")).text);
        Assert.Equal(4, csData.Inst.GetInt(csWords.CLEAR_STAGE));
        Assert.True(csData.Inst.GetInt(csWords.KILL) >= 31);
        Assert.True(csData.Inst.GetInt(csWords.HIGHEST) > 0);
        Assert.True(csData.Inst.GetInt(csWords.TOTAL_TAP) > 0);
        Assert.True(csData.Inst.Gold > 0);
        // The next button and the "+1 shown" record appear only after two more seconds; leaving
        // through BackBtn loads "setting" and records "+1 hidden".
        Headless.Run(2f);
        Assert.True(Field(csBattleStat.Inst, "nextBtn").activeInHierarchy);
        Assert.Equal("+1 shown", Headless.Records.Last(r => r.StartsWith("+1")));
        Assert.Empty(Headless.Errors);
        csBattleManager.Inst.BackBtn();
        Headless.Step(2);
        Assert.Equal("setting", Headless.LoadedScene);
        Assert.Equal("+1 hidden", Headless.Records.Last(r => r.StartsWith("+1")));
    }

    [Fact]
    public void LosingEveryUnitShowsLoss()
    {
        // Units 1 and 2 start at 1 HP so the first wave wipes the party within ten seconds. DEATH
        // goes from 9 to 11, one per unit lost.
        OpenBattle(0, 1, d => { d.Set(csWords.HP + 1, 1f); d.Set(csWords.HP + 2, 1f); d.Set(csWords.DEATH, 9); });
        Headless.Run(10f);
        Assert.Equal("Loss", Result.text);
        Assert.Equal(11, csData.Inst.GetInt(csWords.DEATH));
        Assert.Equal(1, csData.Inst.GetInt(csWords.ITEM_QUANT + 36));
        Headless.Run(2f);
        // After a loss the result box opens but the next button stays hidden.
        Assert.True(Field(csBattleStat.Inst, "resultBox").activeSelf);
        Assert.False(Field(csBattleStat.Inst, "nextBtn").activeSelf);
    }

    [Fact]
    public void TheWanderingShopSellsForGoldAndGems()
    {
        // The shop only appears with some random seeds, so seeds 0–19 are tried, with Restart
        // resetting the game before each attempt, until isShopHere is set.
        for (int seed = 0; seed < 20; seed++)
        {
            Restart();
            Headless.Seed(seed);
            OpenBattle(3, 1, d => d.Set(csWords.GOLD, 1000));
            Headless.Step(2);
            if (csShop.Inst.isShopHere) break;
        }
        Assert.True(csShop.Inst.isShopHere);
        // The shop button becomes available only after the battle is over.
        PlayToTheEnd();
        Assert.True(Field(csBattleManager.Inst, "shopBtn").activeSelf);
        csBattleManager.Inst.ShopBtn();
        Headless.Step(1);
        Assert.Equal(csBattleStat.GAME_STATE.SHOP, csBattleStat.Inst.gState);
        var shown = Object.FindObjectsOfType<csItemTemplate>();
        csItemTemplate wood = shown.First(t => t.GetID() == 1);
        // Clicking a template selects it, and Sell then buys it: wood costs 500 gold, adds one to
        // the owned count and lowers the count shown on the template to 39.
        Click(wood.gameObject);
        Assert.Equal("500 gold", ((UILabel)Scenes.Get(csShop.Inst, "sellLabel")).text);
        int gold = csData.Inst.Gold;
        csShop.Inst.Sell();
        Assert.Equal(gold - 500, csData.Inst.Gold);
        Assert.Equal(1, csData.Inst.GetInt(csWords.ITEM_QUANT + 1));
        Assert.Equal("39", wood.QuantLbl.text);

        Click(shown.First(t => t.GetID() == 2).gameObject);
        // With only 10 gold, the purchase of item 2 fails and the info label says so.
        csData.Inst.Gold = 10;
        csShop.Inst.Sell();
        Assert.Equal("Not enough gold", ((UILabel)Scenes.Get(csShop.Inst, "infoLbl")).text);

        Click(shown.First(t => t.GetID() == 150).gameObject);
        int feet = csData.Inst.GetInt(csWords.ITEM_QUANT + 150);
        // Item 150 is paid for in gems. The first attempt fails; after an award of 3 gems the
        // second succeeds and leaves 1 gem.
        csShop.Inst.Sell();
        Headless.Step(2);
        Assert.Equal("Not enough gems", ((UILabel)Scenes.Get(csShop.Inst, "infoLbl")).text);
        csTapjoy.Inst.AwardCurrency(3);
        csShop.Inst.Sell();
        Headless.Step(2);
        Assert.Equal(feet + 1, csData.Inst.GetInt(csWords.ITEM_QUANT + 150));
        Assert.Equal(1, csData.Inst.Gem);

        // Escape closes the shop and returns the state to OVER.
        Headless.PressKey("escape");
        Headless.Step(1);
        Assert.Equal(csBattleStat.GAME_STATE.OVER, csBattleStat.Inst.gState);

        csBattleManager.Inst.ShopBtn();
        Headless.Step(1);
        var again = Object.FindObjectsOfType<csItemTemplate>();
        // Reopening the shop lists the same item ids in the same order, so the stock stays the
        // same for the rest of the battle.
        Assert.Equal(shown.Select(t => t.GetID()), again.Select(t => t.GetID()));
        csData.Inst.Gold = 100000;
        // With 100000 gold, every remaining gold item can be bought once, each adding exactly one
        // to its owned count.
        foreach (csItemTemplate t in again.Where(t => t.GetID() != 150))
        {
            int owned = csData.Inst.GetInt(csWords.ITEM_QUANT + t.GetID());
            Click(t.gameObject);
            csShop.Inst.Sell();
            Assert.Equal(owned + 1, csData.Inst.GetInt(csWords.ITEM_QUANT + t.GetID()));
        }
    }

    [Fact]
    public void PauseResumeBackNextAndReplay()
    {
        OpenBattle(0, 1);
        Headless.Run(2.5f);
        // Escape opens the pause box and drops timeScale below 0.5; ResumeBtn sets it back to
        // exactly 1 and hides the box.
        Headless.PressKey("escape");
        Headless.Step(1);
        Assert.True(Field(csBattleManager.Inst, "pauseBox").activeSelf);
        Assert.True(Time.timeScale < 0.5f);
        csBattleManager.Inst.ResumeBtn();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Field(csBattleManager.Inst, "pauseBox").activeSelf);

        // ReplayBtn reloads the same battle from wave 0.
        csBattleManager.Inst.ReplayBtn();
        Headless.Step(1);
        Assert.Equal("battle", Headless.LoadedScene);
        Assert.Equal(0, csBattleManager.Inst.Wave);

        // StartBtn moves to the next stage, so stage 1 becomes stage 2 and the battle scene is
        // loaded again.
        csBattleManager.Inst.StartBtn();
        Headless.Step(2);
        Assert.Equal("battle", Headless.LoadedScene);
        Assert.Equal(2, csData.Inst.Stage);

        // From stage 6 of chapter 8, StartBtn goes to "setting" and leaves the chapter at 8.
        csData.Inst.Stage = 6;
        csData.Inst.Chapter = 8;
        csBattleManager.Inst.StartBtn();
        Headless.Step(2);
        Assert.Equal("setting", Headless.LoadedScene);
        Assert.Equal(8, csData.Inst.Chapter);

        // Chapter 3, stage 6 with SPECIAL_CLEAR set and EVENT at 4 makes StartBtn go to "event".
        // Setting sceneName to "battle" makes the "load" scene open the battle first.
        csData.Inst.Set(csWords.SPECIAL_CLEAR, 1);
        csData.Inst.Chapter = 3;
        csData.Inst.Stage = 6;
        csData.Inst.Set(csWords.EVENT, 4);
        csData.Inst.sceneName = "battle";
        Application.LoadLevel("load");
        Headless.Step(2);
        csBattleManager.Inst.StartBtn();
        Headless.Step(1);
        Assert.Equal("event", Headless.LoadedScene);

        Application.LoadLevel("load");
        Headless.Step(2);
        csBattleManager.Inst.BackBtn();
        Headless.Step(1);
        Assert.Equal("setting", Headless.LoadedScene);
    }

    [Fact]
    public void TheFirstBattleWaitsForTheFirstTapUnderKorean()
    {
        // With the language set to Korean and LOCATION + 4 at 2, the first battle starts in
        // TUTORIAL with time almost stopped. A click restores timeScale to 1, sets TUTORIAL to 0
        // and removes the csBattleTutorial object. The variable stays set for the rest of the
        // process.
        System.Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "Korean");
        Scenes.PersistentObjects();
        csData.Inst.Set(csWords.LOCATION + 4, 2);
        csData.Inst.sceneName = "battle";
        Headless.LoadScene("load");
        Headless.Step(3);
        Assert.Equal("battle", Headless.LoadedScene);
        Assert.True(Time.timeScale < 0.01f);
        Assert.Equal(csBattleStat.GAME_STATE.TUTORIAL, csBattleStat.Inst.gState);
        Headless.Click();
        Headless.Step(2);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, csData.Inst.GetInt(csWords.TUTORIAL));
        Assert.Null(Object.FindObjectOfType<csBattleTutorial>());
    }

    [Fact]
    public void TapsDeathsAndTheResultPlayTheirClipsUnlessMuted()
    {
        OpenBattle(0, 1);
        // Each sound is checked through its "play <clip>" entry in Headless.Records.
        Assert.Contains("play battle", Headless.Records);
        Headless.Run(2.5f);
        Tap(true);
        Tap(false);
        Assert.Contains("play right", Headless.Records);
        Assert.Contains("play wrong", Headless.Records);
        // Leaving eight frames after each tap gives the death and victory clips time to play.
        PlayToTheEnd(8);
        Assert.Contains("play death", Headless.Records);
        Assert.Contains("play victory", Headless.Records);

        // More music channels than clips: each clip still starts once.
        var musicGo = Scenes.Make("Music2", null, false);
        var music = musicGo.AddComponent<csMusic>();
        // A csMusic with two channels and one clip must record "play battle2" exactly once.
        Scenes.Set(music, "channelCount", 2);
        Scenes.Set(music, "clips", new[] { new AudioClip { name = "battle2", length = 60f } });
        musicGo.SetActive(true);
        Headless.Step(3);
        Assert.Single(Headless.Records, r => r == "play battle2");

        Restart();
        // SFX and MUSIC set to 1 mute both sounds, so neither the tap clip nor the battle music is
        // recorded.
        OpenBattle(0, 1, d => { d.Set(csWords.SFX, 1); d.Set(csWords.MUSIC, 1); });
        Headless.Run(2.5f);
        Tap(true);
        Assert.DoesNotContain("play right", Headless.Records);
        Assert.DoesNotContain("play battle", Headless.Records);
    }

    [Fact]
    public void EachSidesTargetIsDrawnEvenlyFromItsOccupiedSlots()
    {
        OpenBattle(0, 1);
        Headless.Run(2.5f);
        // Clearing slots 7–10 leaves the enemies in 6 and 11 only, while the default party holds 4
        // and 5 only.
        for (int i = 7; i < 11; i++) Cells[i] = null;
        foreach (int[] occupied in new[] { new[] { 4, 5 }, new[] { 6, 11 } })
        {
            // The argument is 1 when drawing from the party's slots and 0 for the enemies'. With
            // 3000 draws spread over two slots, each should get about 1500, and the range allows
            // 10% either way.
            int[] drawn = Enumerable.Range(0, 3000).Select(n => csBattleStat.Inst.GetTarget(occupied[0] < 6 ? 1 : 0)).ToArray();
            Assert.All(occupied, slot => Assert.InRange(drawn.Count(t => t == slot), 1350, 1650));
        }
    }

    [Fact]
    public void AKillingBlowStillUsesUpTheAttackBuff()
    {
        OpenBattle(0, 1);
        Headless.Run(2.5f);
        csUnit hero = Cells[5];
        // Setting LCK to 0 and CHP to 1 makes the attack kill; the buffered attack value bufAtk
        // must still drop to 0 after a kill.
        hero.BuffAttack(50);
        Cells[6].GetStatSc().LCK = 0;
        Cells[6].GetStatSc().CHP = 1;
        hero.Attack(6);
        Assert.Null(Cells[6]);
        Assert.Equal(0, (int)Scenes.Get(hero, "bufAtk"));
    }
}
