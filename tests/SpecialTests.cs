// Issue: special stages, story scenes, guest invitation and the ending.
using System.Linq;
using UnityEngine;
using Xunit;

public class SpecialTests : GameTest
{
    /// <summary>
    /// Taps the first panel of the special stage, on the right side when right is true.
    /// </summary>
    static void Tap(bool right) { Tap(csSpecial.Inst.panelScs[0], right); }

    /// <summary>
    /// The battle grid's cells, indexed by slot; cells 6 and above hold enemies in these tests.
    /// </summary>
    static csUnit[] Cells { get { return csGrid.Inst.GridUnits; } }
    /// <summary>
    /// Reads the battle result label's text: "Victory" or "Loss".
    /// </summary>
    static UILabel Result { get { return (UILabel)Scenes.Get(csBattleStat.Inst, "victoryLbl"); } }

    /// <summary>From the lobby's special button through the deploy box's start.</summary>
    void OpenSpecial(int special, System.Action<csData> seed = null)
    {
        // CLEAR_STAGE 331 unlocks the specials, and SPECIAL_EVENT set to the special's number
        // marks its story as seen. The extra seed runs last so it can override these.
        OpenLobby(d =>
        {
            d.Set(csWords.CLEAR_STAGE, 331);
            d.Set(csWords.SPECIAL_EVENT, special);
            if (seed != null) seed(d);
        });
        csLobbyManager.Inst.ChapterBtn();
        csLobbyManager.Inst.SpecialBtn(new GameObject(special.ToString()));
        Headless.Step(1);
        // Three frames after Start are needed for the next scene to load.
        csDeployBoxManager.Inst.StartBtn();
        Headless.Step(3);
    }

    static void FightUntilOver(int maxTaps = 3000)
    {
        // Taps right during FIGHT and otherwise steps one frame, until the battle is OVER or
        // maxTaps loop turns run out.
        for (int i = 0; i < maxTaps && csBattleStat.Inst.gState != csBattleStat.GAME_STATE.OVER; i++)
        {
            if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.FIGHT) Tap(true);
            else Headless.Step(1);
        }
    }

    [Fact]
    public void ASpecialBossWinRaisesTheClearAndGoesToTheInvitation()
    {
        // Gold starts at 0 with a party of four, so the win reward must be at least 500; the boss
        // at cell 8 has 300 max HP.
        OpenSpecial(1, d => { d.Set(csWords.GOLD, 0); PartyOfFour(d); });
        Assert.Equal("special", Headless.LoadedScene);
        Assert.Equal(300, Cells[8].GetStatSc().MHP);
        while (csBattleStat.Inst.gState != csBattleStat.GAME_STATE.FIGHT) Headless.Step(1);
        // After waiting for FIGHT, the first three right taps must each strike with the head.
        for (int i = 0; i < 3; i++) Assert.True(RightTapStrikesWithTheHead(csSpecial.Inst.panelScs[0]));
        FightUntilOver();
        Assert.Equal("Victory", Result.text);
        Assert.Equal(1, csData.Inst.GetInt(csWords.SPECIAL_CLEAR));
        Assert.True(csData.Inst.Gold >= 500);
        Assert.Empty(Headless.Errors);

        // With no invitation saved yet, Back after the first special goes to the invite scene.
        csSpecial.Inst.BackBtn();
        Headless.Step(2);
        Assert.Equal("invite", Headless.LoadedScene);
    }

    [Theory]
    [InlineData(5, 2)]
    [InlineData(6, 3)]
    public void TheFifthBossComesBackOnceAndTheSixthTwice(int special, int kills)
    {
        // SPECIAL_INVITE 6 skips the invitation, so Back returns to the lobby and clears Special.
        // The kill count shows the boss returning: 2 kills for the fifth and 3 for the sixth.
        OpenSpecial(special, d => d.Set(csWords.SPECIAL_INVITE, 6));
        FightUntilOver(6000);
        Assert.Equal("Victory", Result.text);
        Assert.Equal(kills, csData.Inst.GetInt(csWords.KILL));
        Assert.Equal(special, csData.Inst.GetInt(csWords.SPECIAL_CLEAR));
        csSpecial.Inst.BackBtn();
        Headless.Step(2);
        Assert.Equal("setting", Headless.LoadedScene);
        Assert.Equal(0, csData.Inst.Special);
    }

    [Fact]
    public void EndlessWavesGrowUntilThePartyFallsAndTheBestWaveIsSaved()
    {
        // Special 8 is the endless mode, starting at wave 1.
        OpenSpecial(8);
        Assert.Equal("special", Headless.LoadedScene);
        Assert.Equal("1", ((UILabel)Scenes.Get(csSpecial.Inst, "waveLbl")).text);
        Headless.Run(3f);
        int firstHp = Cells[6].GetStatSc().MHP;
        // Two wins are played, after which the new enemies must have more max HP than the first
        // wave's.
        for (int i = 0; i < 3000 && csSpecial.Inst.VicNum < 2; i++)
        {
            if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.FIGHT) Tap(true);
            else Headless.Step(1);
        }
        Headless.Run(3f);
        Assert.True(Cells.Skip(6).Where(c => c).All(c => c.GetStatSc().MHP > firstHp));
        // With no more taps the party falls: the result is Loss, wave 2 is saved as the best, and
        // a score of 3 is posted.
        for (int i = 0; i < 3000 && csBattleStat.Inst.gState != csBattleStat.GAME_STATE.OVER; i++) Headless.Step(1);
        Assert.Equal("Loss", Result.text);
        Assert.Equal(2, csData.Inst.GetInt(csWords.INFINITE_WAVE));
        Assert.Contains("score YOUR_LEADERBOARD_ID 3", Headless.Records);
    }

    [Fact]
    public void OnlyTheKingWalksTheKingsRoad()
    {
        // A unit with class -1 in slot 3 plus the king flag lets KingsLoad start.
        OpenLobby(d =>
        {
            d.Set(csWords.CLASS + 3, -1);
            d.Set(csWords.IS_THERE_KING, 1);
        });
        csDeployBoxManager.Inst.KingsLoad();
        Headless.Step(3);
        Assert.Equal("special", Headless.LoadedScene);
        Assert.Equal(1, csBattleStat.Inst.NumOfPlayer);
        Assert.Equal(-1, (int)Cells[4].classID);
        // Only the king comes along: one player, placed in cell 4, which is the only taken cell
        // among 0 to 5.
        Assert.Equal(new[] { 4 }, Enumerable.Range(0, 6).Where(i => Cells[i]));
    }

    [Fact]
    public void TheSpecialStoryPlaysThenTheStageLoads()
    {
        // SPECIAL_EVENT 0 means the story of special 1 is unseen, so the story scene plays before
        // the stage.
        OpenSpecial(1, d => d.Set(csWords.SPECIAL_EVENT, 0));
        Assert.Equal("specialevent", Headless.LoadedScene);
        Headless.Run(2f);
        Assert.Equal("icon_blush", ((tk2dSprite)Scenes.Get(Object.FindObjectOfType<csSpecialEvent>(), "playerEmo")).spriteName);
        // By seven seconds the story has ended, the seen marker is 1, and the special stage has
        // loaded.
        Headless.Run(5f);
        Assert.Equal(1, csData.Inst.GetInt(csWords.SPECIAL_EVENT));
        Assert.Equal("special", Headless.LoadedScene);
        Assert.Equal(1, csData.Inst.Special);
    }

    [Fact]
    public void TheEndingParadesTheRecruitsAndOpensTheInfiniteMode()
    {
        // The king in slot 3 and a class-10 unit in slot 4 join the parade, which has three
        // walkers.
        OpenSpecial(7, d =>
        {
            d.Set(csWords.SPECIAL_EVENT, 6);
            d.Set(csWords.CLASS + 3, -1);
            d.Set(csWords.IS_THERE_KING, 1);
            d.Set(csWords.CLASS + 4, 10);
        });
        Assert.Equal("specialevent", Headless.LoadedScene);
        Headless.Step(1);
        var parade = Object.FindObjectsOfType<csEnding>();
        Assert.Equal(3, parade.Length);
        var clips = Object.FindObjectsOfType<tk2dSpriteAnimator>().Select(a => a.clipName).ToList();
        Assert.Equal(2, clips.Count(c => c == "0_wlk_e"));
        Assert.Contains("10_wlk_e", clips);
        Assert.Contains("1329_wlk_e", clips);
        Assert.Contains("play ending", Headless.Records);
        // The camera must move right over five seconds, the heart appears within twenty, and by
        // thirty the ending is saved and the lobby shows the infinite button.
        Vector3 camera = Camera.main.transform.position;
        Headless.Run(5f);
        Assert.True(Camera.main.transform.position.x > camera.x);
        Headless.Run(15f);
        Assert.NotNull(GameObject.Find("Stage/heart(Clone)"));
        Headless.Run(10f);
        Assert.Equal(1, csData.Inst.GetInt(csWords.ENDING));
        Assert.Equal("setting", Headless.LoadedScene);
        Assert.True(((GameObject)Scenes.Get(csLobbyManager.Inst, "infiniteBtn")).activeSelf);
    }

    [Fact]
    public void TheChapterStoryPlaysThenTheBattleLoads()
    {
        // EVENT 1 with 11 clears makes stage (1, 0) play its story first; after ten seconds EVENT
        // is 2 and the battle loads.
        OpenLobby(d => { d.Set(csWords.CLEAR_STAGE, 11); d.Set(csWords.EVENT, 1); });
        StartStage(1, 0);
        Assert.Equal("event", Headless.LoadedScene);
        Assert.NotNull(GameObject.FindWithTag("Map"));
        Headless.Run(10f);
        Assert.Equal(2, csData.Inst.GetInt(csWords.EVENT));
        Assert.Equal("battle", Headless.LoadedScene);
    }

    [Fact]
    public void TheGuestJoinsInTheLowestFreeSlot()
    {
        Scenes.PersistentObjects();
        // Slot 2 is emptied so the guest fills it as the lowest free slot.
        csData.Inst.Delete(csWords.TRUE_ID + 2);
        csData.Inst.Special = 2;
        csData.Inst.Set(csWords.SPECIAL_CLEAR, 2);
        csData.Inst.Set(csWords.SPECIAL_INVITE, 1);
        Headless.LoadScene("invite");
        // After eight seconds the guest is saved with class -6, ring 74 and ATK 30. MAX_CHAR
        // becomes 10, the invite marker 2, and the game returns to the lobby with Special cleared.
        Headless.Run(8f);
        Assert.Equal(1, csData.Inst.GetInt(csWords.TRUE_ID + 2));
        Assert.Equal(-6, csData.Inst.GetInt(csWords.CLASS + 2));
        Assert.Equal(74, csData.Inst.GetInt(csWords.RING + 2));
        Assert.Equal(30f, csData.Inst.GetFloat(csWords.ATK + 2));
        Assert.Equal(10, csData.Inst.GetInt(csWords.MAX_CHAR));
        Assert.Equal(2, csData.Inst.GetInt(csWords.SPECIAL_INVITE));
        Assert.Equal("setting", Headless.LoadedScene);
        Assert.Equal(0, csData.Inst.Special);
    }
}
