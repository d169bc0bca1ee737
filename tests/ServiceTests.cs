// Issue: achievements, leaderboard, push rewards, Tapjoy placements, Twitter, the +1 button and the
// sample unit.
using System.Collections.Generic;
using System.Linq;
using TapjoyUnity;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
    /// <summary>
    /// Returns the state of an achievement, looked up by id in the Google Play manager singleton.
    /// </summary>
    static GPAchievementState Achievement(string id) { return SA_Singleton<GooglePlayManager>.instance.GetAchievement(id).state; }

    [Fact]
    public void MedalsAreGrantedOnceAndTheFirstConnectionUnlocksTheSavedAchievements()
    {
        // HIGHEST 150, KILL 600 and DEATH 5 are seeded; after one second the connection exists and
        // is saved, the matching saved achievements are unlocked, and the best score 150 is
        // posted.
        OpenLobby(d => { d.Set(csWords.HIGHEST, 150); d.Set(csWords.KILL, 600); d.Set(csWords.DEATH, 5); });
        Headless.Run(1f);
        Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);
        Assert.Equal(1, csData.Inst.GetInt("GOOGLEPLAY"));
        Assert.Equal(GPAchievementState.STATE_UNLOCKED, Achievement("CgkI052-zNQSEAIQAQ"));
        Assert.Equal(GPAchievementState.STATE_UNLOCKED, Achievement("CgkI052-zNQSEAIQDA"));
        Assert.Equal(GPAchievementState.STATE_REVEALED, Achievement("CgkI052-zNQSEAIQAg"));
        Assert.Equal(GPAchievementState.STATE_REVEALED, Achievement("CgkI052-zNQSEAIQEw"));
        Assert.Equal(150, SA_Singleton<GooglePlayManager>.instance.scores["YOUR_LEADERBOARD_ID"]);

        // DiscoverMedal gives items 18, 28 and 29 but not 19 or 36 for these counters, and unlocks
        // the first achievement.
        csData.Inst.DiscoverMedal();
        Assert.Equal(1, csData.Inst.GetInt(csWords.ITEM_QUANT + 18));
        Assert.Equal(0, csData.Inst.GetInt(csWords.ITEM_QUANT + 19));
        Assert.Equal(1, csData.Inst.GetInt(csWords.ITEM_QUANT + 28));
        Assert.Equal(1, csData.Inst.GetInt(csWords.ITEM_QUANT + 29));
        Assert.Equal(0, csData.Inst.GetInt(csWords.ITEM_QUANT + 36));
        Assert.Equal(GPAchievementState.STATE_UNLOCKED, Achievement("ACHIEVEMENT_ID_01"));
        // Setting item 18 to 0 and calling again must not give it back, so each medal is granted
        // only once.
        csData.Inst.Set(csWords.ITEM_QUANT + 18, 0);
        csData.Inst.DiscoverMedal();
        Assert.Equal(0, csData.Inst.GetInt(csWords.ITEM_QUANT + 18));

        // Posting 400 replaces the posted 150 on the leaderboard.
        csGooglePlay.Inst.SummitScore("YOUR_LEADERBOARD_ID", 400);
        Assert.Equal(400, SA_Singleton<GooglePlayManager>.instance.scores["YOUR_LEADERBOARD_ID"]);
    }

    [Fact]
    public void AchievementAndLeaderboardScreensConnectFirstWhenNeeded()
    {
        Scenes.PersistentObjects();
        // Before any connection, asking for achievements only connects, and the screen is not
        // shown in that call.
        csGooglePlay.Inst.ShowAchievement();
        Assert.Equal("Google Play connected", Headless.Records[0]);
        Assert.DoesNotContain("achievements UI", Headless.Records);
        csGooglePlay.Inst.SummitScore("YOUR_LEADERBOARD_ID", 7);
        // Once connected, the leaderboard screen opens at once, and the earlier score of 7 is
        // kept.
        csGooglePlay.Inst.ShowLeaderBoards();
        Assert.Equal("leaderboards UI", Headless.Records.Last());
        Assert.Equal(7, SA_Singleton<GooglePlayManager>.instance.scores["YOUR_LEADERBOARD_ID"]);
    }

    [Fact]
    public void PushRewardsArriveWhenTheLobbyLoads()
    {
        Scenes.PersistentObjects();
        Headless.Step(1);
        // A "feet" push with foot "3" raises item 150 to 8 right away. The "+3" label waits for
        // the lobby, and the push object is gone after it is shown.
        GoogleCloudMessageService.Deliver("feet", new Dictionary<string, object> { { "foot", "3" } }, false);
        Assert.Equal(8, csData.Inst.GetInt(csWords.ITEM_QUANT + 150));
        Headless.LoadScene("setting");
        Headless.Step(2);
        Assert.Equal("+3", csLobbyManager.Inst.awardLbl.text);
        Assert.Null(Object.FindObjectOfType<csPush>());

        // Restart resets the game state so each push case starts fresh.
        Restart();
        Scenes.PersistentObjects();
        Headless.Step(1);
        GoogleCloudMessageService.Deliver("gems", new Dictionary<string, object> { { "gem", 5 } }, false);
        Headless.LoadScene("setting");
        Headless.Step(2);
        Assert.Equal("+5", csLobbyManager.Inst.awardLbl.text);
        Assert.Equal(5, csData.Inst.Gem);

        Restart();
        Scenes.PersistentObjects();
        Headless.Step(1);
        // With the last argument true, the gem push gives no gems and the award label stays
        // hidden.
        GoogleCloudMessageService.Deliver("gems", new Dictionary<string, object> { { "gem", 5 } }, true);
        Headless.LoadScene("setting");
        Headless.Step(2);
        Assert.Equal(0, csData.Inst.Gem);
        Assert.False(csLobbyManager.Inst.awardLbl.gameObject.activeSelf);
    }

    [Fact]
    public void TapjoyConnectsAtTheStartAndItsPlacementsPauseTheMusic()
    {
        Scenes.PersistentObjects();
        // A looping BGM source is made and handed to TapjoyIntegration so the placements can pause
        // and resume it.
        var music = Scenes.Make("BGM").AddComponent<AudioSource>();
        music.clip = new AudioClip { name = "bgm", length = 60f };
        music.loop = true;
        music.Play();
        TapjoyIntegration.bgmObject = music.gameObject;
        TapjoyIntegration.Init();
        // Not connected yet: no app-close placement, so Quit quits at once.
        TapjoyIntegration.Quit();
        Assert.Contains("Quit", Headless.Records);
        Headless.Records.Clear();

        TapjoyIntegration.Init();
        // The balance request reaches the service, which connects on its first frame and readies
        // the app-close placement; that one waits for Quit and is not shown.
        csTapjoy.Inst.GetCurrencyBalance();
        Headless.Step(1);
        Assert.Empty(Headless.Errors);
        Assert.Empty(Headless.Records);
        // The app-launch placement pauses the music while shown, and it plays again one frame
        // later.
        TapjoyIntegration.ShowPlacementAppLaunch();
        Assert.Contains("placement Direct Play Video", Headless.Records);
        Assert.False(music.isPlaying);
        Headless.Step(1);
        Assert.True(music.isPlaying);

        // Once connected, Quit first shows the app-close placement and quits only on the next
        // frame.
        TapjoyIntegration.Quit();
        Assert.Contains("placement Insufficient Currency", Headless.Records);
        Assert.DoesNotContain("Quit", Headless.Records);
        Headless.Step(1);
        Assert.Contains("Quit", Headless.Records);
        TapjoyIntegration.Destroy();
    }

    [Theory]
    [InlineData("English", "toast Oops, post failed, something was wrong")]
    [InlineData("Korean", "toast 트윗하지 못 했습니다.")]
    public void AFailedTweetShowsAToastInTheSystemLanguage(string language, string toast)
    {
        System.Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", language);
        OpenLobby(d => d.Set(csWords.TUTORIAL, 0));
        // A successful post gives no toast, and only a failed post shows one.
        AndroidTwitterManager.instance.CompletePost(true);
        Assert.DoesNotContain(Headless.Records, r => r.StartsWith("toast"));
        // The lobby is loaded two more times, and exactly one toast must still follow the failed
        // post.
        for (int i = 0; i < 2; i++) { Headless.LoadScene("setting"); Headless.Step(2); }
        AndroidTwitterManager.instance.CompletePost(false);
        Assert.Equal(toast, Headless.Records.Last());
        Assert.Single(Headless.Records, r => r.StartsWith("toast"));
    }

    [Fact]
    public void ASampleUnitHitsMissesKillsAndHeals()
    {
        Scenes.PersistentObjects();
        // LOCATION + 4 and TUTORIAL are set before the load scene is sent on to battle, and 2.5
        // seconds lets the battle come up.
        csData.Inst.Set(csWords.LOCATION + 4, 2);
        csData.Inst.Set(csWords.TUTORIAL, 0);
        csData.Inst.sceneName = "battle";
        Headless.LoadScene("load");
        Headless.Run(2.5f);
        csSampleUnit attacker = Scenes.SampleUnit("Player", 0);
        csSampleUnit target = Scenes.SampleUnit("Enemy", 6);
        // With the attacker's second stat at 20 and the target's third at 3, a hit takes 17. The
        // target goes from 50 to 33, and a heal of 10 gives 43.
        attacker.GetStatSc().SetStat(100, 20, 0, 0, 0, 0, 0, 0, 0f, 0f, 0f, 0f, 0f, 0, 0, 0, 0);
        target.GetStatSc().SetStat(50, 5, 3, 0, 0, 0, 0, 0, 0f, 0f, 0f, 0f, 0f, 0, 0, 0, 0);
        target.GetStatSc().CHP = 50;
        csBattleStat.Inst.NumOfEnemy = 1;

        attacker.Attack(6);
        Assert.Equal(50 - 17, target.GetStatSc().CHP);
        target.Heal(10);
        Assert.Equal(43, target.GetStatSc().CHP);

        // LCK 100 on the target makes the attack miss, so HP stays 43.
        target.GetStatSc().LCK = 100;
        attacker.Attack(6);
        Assert.Equal(43, target.GetStatSc().CHP);

        target.GetStatSc().LCK = 0;
        // Three more hits take 51 from 43; HP stops at 0. The target leaves grid cell 6 and is
        // deactivated, and with the only enemy dead the state becomes MOVE.
        attacker.Attack(6);
        attacker.Attack(6);
        attacker.Attack(6);
        Assert.Equal(0, target.GetStatSc().CHP);
        Assert.Null(csSampleGrid.Inst.GridUnits[6]);
        Assert.False(target.gameObject.activeSelf);
        Assert.Equal(csBattleStat.GAME_STATE.MOVE, csBattleStat.Inst.gState);
        // Attacking the emptied cell again must log no error.
        attacker.Attack(6);
        Assert.Empty(Headless.Errors);
    }
}
