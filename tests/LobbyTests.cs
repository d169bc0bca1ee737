// Issue: the lobby (scene "setting").
using System.Linq;
using TapjoyUnity;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    /// <summary>
    /// Every lobby test reaches the lobby through this singleton, so it is only valid after
    /// OpenLobby has loaded the scene.
    /// </summary>
    static csLobbyManager Lobby { get { return csLobbyManager.Inst; } }
    /// <summary>
    /// Reads a non-public GameObject field of the lobby by name through Scenes.Get; the cast throws
    /// if the field holds another type.
    /// </summary>
    static GameObject Box(string field) { return (GameObject)Scenes.Get(Lobby, field); }

    [Fact]
    public void TheLobbyOpensFromTheSave()
    {
        // The seed callback writes save values before the lobby starts, so the lobby reads them on
        // its first frame.
        OpenLobby(d =>
        {
            d.Set(csWords.GOLD, 777);
            // An SFX value of 1 means sound off, so the lobby should show the audioOff sprite.
            d.Set(csWords.SFX, 1);
            d.Set(csWords.BLOCK_DIR, 1);
            d.Set(csWords.ENDING, 1);
            d.Set(csWords.IS_THERE_KING, 1);
            d.Set(csWords.SPECIAL_CLEAR, 2);
        });
        // Starting from this save must log no errors before any UI state is checked.
        Assert.Empty(Headless.Errors);
        Assert.Equal("777", Lobby.goldLbl.text);
        // No gems were seeded, so the gem label should read zero.
        Assert.Equal("0", Lobby.redgemLbl.text);
        Assert.Equal("audioOff", Lobby.sfxSpr.spriteName);
        // MUSIC was not seeded, and the unset value leaves music on.
        Assert.Equal("musicOn", Lobby.mscSpr.spriteName);
        Assert.Equal("arrowDown", Lobby.blckDirSpr.spriteName);
        Assert.Contains(csSoundManager.Inst.GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "lobby");
        Assert.True(Box("infiniteBtn").activeSelf);
        // Setting ENDING opens the infinite button, and setting IS_THERE_KING opens the king's
        // road.
        Assert.True(Box("kingsload").activeSelf);
        // With SPECIAL_CLEAR at 2, locks 7 and 8 must be hidden while lock 9 stays shown.
        var locks = (GameObject[])Scenes.Get(Lobby, "locks");
        Assert.False(locks[7].activeSelf);
        Assert.False(locks[8].activeSelf);
        Assert.True(locks[9].activeSelf);
        Assert.Contains("banner created", Headless.Records);
        Assert.Null(GameObject.FindWithTag("Tutorial"));
    }

    [Fact]
    public void SettingsFlipTheirSpriteAndTheSavedValueAndTheMusicStopsAndResumes()
    {
        OpenLobby();
        // The first source that has a clip is taken as the music player, so the lobby track must
        // already be assigned.
        AudioSource music = csSoundManager.Inst.GetComponents<AudioSource>().First(a => a.clip != null);
        // With no seed, SFX starts at 0, so one toggle gives audioOff and a stored 1.
        Lobby.SFXSpeaker();
        Assert.Equal("audioOff", Lobby.sfxSpr.spriteName);
        Assert.Equal(1, csData.Inst.GetInt(csWords.SFX));
        Lobby.MusicSpeaker();
        Assert.Equal("musicOff", Lobby.mscSpr.spriteName);
        Assert.Equal(1, csData.Inst.GetInt(csWords.MUSIC));
        Assert.False(music.isPlaying);
        // A second toggle returns MUSIC to 0 and must restart the same source, not a new one.
        Lobby.MusicSpeaker();
        Assert.Equal(0, csData.Inst.GetInt(csWords.MUSIC));
        Assert.True(music.isPlaying);
        // BlockDirection flips between 1 (arrowDown) and its other value (arrowUp), starting from
        // the default.
        Lobby.BlockDirection();
        Assert.Equal("arrowDown", Lobby.blckDirSpr.spriteName);
        Assert.Equal(1, csData.Inst.GetInt(csWords.BLOCK_DIR));
        Lobby.BlockDirection();
        Assert.Equal("arrowUp", Lobby.blckDirSpr.spriteName);
    }

    [Fact]
    public void MutedMusicStaysSilentUntilResumed()
    {
        // With music saved as off, the lobby must not start the track, and one toggle must start
        // it.
        OpenLobby(d => d.Set(csWords.MUSIC, 1));
        AudioSource music = csSoundManager.Inst.GetComponents<AudioSource>().First(a => a.clip != null);
        Assert.False(music.isPlaying);
        Lobby.MusicSpeaker();
        Assert.True(music.isPlaying);
    }

    [Theory]
    [InlineData(AndroidDialogResult.RATED, int.MaxValue)]
    [InlineData(AndroidDialogResult.REMIND, 40)]
    [InlineData(AndroidDialogResult.DECLINED, 182)]
    public void RateUsShowsOncePastTheSavedRateAndStoresTheAnswer(AndroidDialogResult answer, int stored)
    {
        // With 31 clears the rate popup appears, and each answer stores its own next threshold
        // under RATE in PlayerPrefs: int.MaxValue after rating, 40 for remind, 182 for decline.
        OpenLobby(d => d.Set(csWords.CLEAR_STAGE, 31));
        var popup = Object.FindObjectOfType<AndroidRateUsPopUp>();
        popup.Answer(answer);
        Assert.Equal(stored, PlayerPrefs.GetInt(csWords.RATE));
    }

    [Fact]
    public void RateUsWaitsForEnoughClears()
    {
        // At 30 clears no rate popup may exist, so the popup needs more than 30.
        OpenLobby(d => d.Set(csWords.CLEAR_STAGE, 30));
        Assert.Null(Object.FindObjectOfType<AndroidRateUsPopUp>());
    }

    [Fact]
    public void ChapterAndStageOpenAsManyLocksAsTheClearsAllow()
    {
        // Thirteen clears: chapter 1 should open only its first three stage locks, and chapter 0
        // should open all seven.
        OpenLobby(d => d.Set(csWords.CLEAR_STAGE, 13));
        var locks = (GameObject[])Scenes.Get(Lobby, "locks");
        Lobby.ChapterBtn();
        Assert.Equal(csLobbyManager.UISTATE.CHAPTER, Lobby.uiState);
        // The chapter number is read from the GameObject's name, and one step lets the stage box
        // finish opening.
        Lobby.SelectStage(new GameObject("1"));
        Headless.Step(1);
        Assert.Equal(1, csData.Inst.Chapter);
        Assert.Equal(csLobbyManager.UISTATE.STAGE, Lobby.uiState);
        Assert.True(Box("stageBox").activeSelf);
        Assert.Equal(new[] { false, false, false, true, true, true, true }, locks.Take(7).Select(l => l.activeSelf));

        Lobby.SelectStage(new GameObject("0"));
        Headless.Step(1);
        Assert.All(locks.Take(7), l => Assert.False(l.activeSelf));

        // The stage comes from the label text: "3" becomes Stage 2, which moves the UI to DEPLOY.
        Lobby.SelectStage2(new GameObject().AddComponent<UILabel>().SetText("3"));
        Assert.Equal(2, csData.Inst.Stage);
        Assert.Equal(csLobbyManager.UISTATE.DEPLOY, Lobby.uiState);
        Assert.True(Box("deployBox").activeSelf);

        // Thirteen clears are not enough for special "2", so Special stays 0.
        Lobby.SpecialBtn(new GameObject("2"));
        Assert.Equal(0, csData.Inst.Special);
    }

    [Fact]
    public void BackKeyClosesOneLayerAtATimeThenAsksToQuit()
    {
        OpenLobby();
        Lobby.ChapterBtn();
        Lobby.SelectStage(new GameObject("0"));
        Headless.Step(1);
        // Escape closes one layer per press: stage box back to CHAPTER, then Quit() back to LOBBY,
        // and a press in the lobby opens the quit box.
        Headless.PressKey("escape");
        Headless.Step(1);
        Assert.Equal(csLobbyManager.UISTATE.CHAPTER, Lobby.uiState);
        Assert.False(Box("stageBox").activeSelf);
        Lobby.Quit();
        Headless.Step(1);
        Assert.Equal(csLobbyManager.UISTATE.LOBBY, Lobby.uiState);
        Assert.False(Box("chapterBox").activeSelf);
        Headless.PressKey("escape");
        Headless.Step(1);
        Assert.Equal(csLobbyManager.UISTATE.QUIT, Lobby.uiState);
        Assert.True(Box("quitBox").activeSelf);

        // The first Yes only shows the interstitial ad, and only the second Yes quits.
        Lobby.YesBtn();
        Assert.Contains("interstitial", Headless.Records);
        Assert.DoesNotContain("Quit", Headless.Records);
        Lobby.YesBtn();
        Assert.Contains("Quit", Headless.Records);
    }

    [Fact]
    public void MessagesShowForTwoSecondsAndARewardedAdAwardsTenGems()
    {
        OpenLobby();
        Lobby.SetInfoLabel(StringUID.INFO_GOLD);
        Assert.Equal("Not enough gold", Lobby.infoLbl.text);
        // The info message is still visible at 1.5 seconds and gone by 2.5, which places its
        // two-second lifetime between them.
        Headless.Run(1.5f);
        Assert.True(Lobby.infoLbl.gameObject.activeSelf);
        Headless.Run(1f);
        Assert.False(Lobby.infoLbl.gameObject.activeSelf);

        // The gem service's listener is switched off and on again, then still hears the award.
        csTapjoy.Inst.enabled = false;
        csTapjoy.Inst.enabled = true;
        // The rewarded ad adds 10 gems to both the label and the save; the award label hides
        // within 4 seconds.
        Lobby.ShowAd();
        Assert.Equal("+10", Lobby.awardLbl.text);
        Assert.Equal("10", Lobby.redgemLbl.text);
        Assert.Equal(10, csData.Inst.Gem);
        Headless.Run(4f);
        Assert.False(Lobby.awardLbl.gameObject.activeSelf);

        Lobby.ShowOfferWall();
        Assert.Contains("offer wall", Headless.Records);
    }

    [Fact]
    public void StatisticsBoxShowsTheSavedCountersAndHidesTheBanner()
    {
        OpenLobby(d =>
        {
            d.Set(csWords.INFINITE_WAVE, 4);
            d.Set(csWords.HIGHEST, 37);
            d.Set(csWords.TOTAL_TAP, 60);
            d.Set(csWords.SUCCESS_TAP, 45);
            d.Set(csWords.KILL, 7);
            d.Set(csWords.DEATH, 2);
            d.Set(csWords.CLASS_DISCV + 10, 1);
        });
        // Worked numbers: INFINITE_WAVE 4 shows as 5, and 45 hits out of 60 taps give 75%. Seven
        // kills over two deaths give 3.50. Opening the box must also make the last record a hidden
        // banner.
        Lobby.StatisticBtn();
        var lbls = (UILabel[])Scenes.Get(csStatistic.Inst, "lbls");
        Assert.EndsWith("5", lbls[0].text);
        Assert.EndsWith("37", lbls[1].text);
        Assert.EndsWith("60", lbls[2].text);
        Assert.EndsWith("45", lbls[3].text);
        Assert.Contains("75", lbls[4].text);
        Assert.EndsWith("7", lbls[5].text);
        Assert.EndsWith("2", lbls[6].text);
        Assert.EndsWith("3.50", lbls[7].text);
        var charas = (UISprite[])Scenes.Get(csStatistic.Inst, "charaSprs");
        // CLASS_DISCV + 10 was set, so the second character sprite shows white (discovered) and
        // the third shows black.
        Assert.Equal(Color.white, charas[1].color);
        Assert.Equal(Color.black, charas[2].color);
        Assert.Equal("banner hidden", Headless.Records.Last());
    }

    [Fact]
    public void CreditsShareLinksAchievementsAndLeaderboardsOpenWhatTheyName()
    {
        OpenLobby();
        // The credit box is opened from the SOUND state, and closing it with a click after five
        // frames must return to SOUND, not to the lobby.
        Lobby.SoundBtn();
        Lobby.CreditBtn();
        Assert.True(Box("creditBox").activeSelf);
        Headless.Step(5);
        Headless.Click();
        Headless.Step(1);
        Assert.False(Box("creditBox").activeSelf);
        Assert.Equal(csLobbyManager.UISTATE.SOUND, Lobby.uiState);

        Lobby.Share();
        Lobby.Homepage();
        Lobby.GooglePlayStore();
        // One second is run before the Google Play calls, so the connection is made before the
        // achievement and leaderboard screens are asked for.
        Headless.Run(1f);
        Lobby.Acheivement();
        Lobby.Leaderboard();
        Assert.Contains(Headless.Records, r => r.StartsWith("share So fun http://goo.gl/GPg5uU #"));
        Assert.Contains("OpenURL http://examplestudio.example/home", Headless.Records);
        Assert.Contains(Headless.Records, r => r.StartsWith("OpenURL https://play.google.com/store/apps/details?id="));
        Assert.Contains("achievements UI", Headless.Records);
        Assert.Contains("leaderboards UI", Headless.Records);
    }

    [Theory]
    [InlineData("English", "Battle", "Quit the game?")]
    [InlineData("Korean", "전투", "게임을 종료할까요?")]
    public void TheLobbysCaptionsFollowTheSystemLanguage(string language, string battle, string quit)
    {
        // The caption language comes from this environment variable, which must be set before the
        // lobby loads.
        System.Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", language);
        // TUTORIAL 0 is seeded here, and the quit caption is checked only after escape opens the
        // quit box.
        OpenLobby(d => d.Set(csWords.TUTORIAL, 0));
        Assert.Equal(battle, Find<UILabel>("BATTLE").text);
        Headless.PressKey("escape");
        Headless.Step(1);
        Assert.Equal(quit, Find<UILabel>("QUIT").text);
    }
}

static class LabelExtensions
{
    /// <summary>
    /// Sets the text and returns the same label so that a new label can be built and passed in one
    /// expression.
    /// </summary>
    public static UILabel SetText(this UILabel label, string text) { label.text = text; return label; }
}
