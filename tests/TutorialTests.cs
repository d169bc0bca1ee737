// Issue: the lobby tutorial (first run, Korean).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    /// <summary>
    /// FindObjectOfType returns null once the tutorial object is gone, which the English test
    /// relies on.
    /// </summary>
    static csTutorial Tutorial { get { return UnityEngine.Object.FindObjectOfType<csTutorial>(); } }
    /// <summary>
    /// The window and label arrays are read by field name through Scenes.Get.
    /// </summary>
    static GameObject[] Windows { get { return (GameObject[])Scenes.Get(Tutorial, "tutorWindows"); } }
    static UILabel[] Labels { get { return (UILabel[])Scenes.Get(Tutorial, "tutorLbls"); } }

    /// <summary>
    /// After the click, one frame is stepped and 0.6 seconds are run so that the next window has
    /// time to appear before the caller asserts.
    /// </summary>
    static void TapScreen()
    {
        Headless.Click();
        Headless.Step(1);
        Headless.Run(0.6f);
    }

    [Fact]
    public void TheTutorialWalksThePlayerIntoTheFirstBattle()
    {
        Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "Korean");
        OpenLobby();
        Assert.Equal(csLobbyManager.UISTATE.TUTORIAL, csLobbyManager.Inst.uiState);
        Assert.True(Windows[11].activeSelf);
        Assert.StartsWith(" 왕국을 수호하느라", Labels[0].text);
        Assert.Equal(1, csData.Inst.GetInt(csWords.LOCATION + 5));
        // Under the Korean tutorial, place 4 starts empty, while the seeded save of the splash
        // test holds unit 2 there; StartBtn at 228 puts it back.
        Assert.Equal(0, csData.Inst.GetInt(csWords.LOCATION + 4));
        TapScreen();
        TapScreen();
        TapScreen();
        // Three taps close the opening window 11 and open window 0.
        Assert.False(Windows[11].activeSelf);
        Assert.True(Windows[0].activeSelf);

        Tutorial.MercBtn();
        Assert.True(csLobbyManager.Inst.MercBox.activeSelf);
        Assert.True(Windows[1].activeSelf);
        Tutorial.Select();
        // Select sets gold to 460, and the five LevelUp calls at 185 take unit 1 to level 5 and
        // spend it all.
        Assert.Equal(460, csData.Inst.Gold);
        Assert.True(Windows[2].activeSelf);
        for (int i = 0; i < 5; i++) Tutorial.LevelUp();
        Assert.Equal(5, csData.Inst.GetInt(csWords.LEVEL + 1));
        Assert.Equal(0, csData.Inst.Gold);
        Assert.True(Windows[13].activeSelf);

        Headless.Run(0.6f);
        TapScreen();
        TapScreen();
        Assert.Equal("+10", csLobbyManager.Inst.awardLbl.text);
        TapScreen();
        Assert.True(Windows[3].activeSelf);

        Tutorial.Transform();
        int cls = csData.Inst.GetInt(csWords.CLASS + 1);
        // The new class is either 10 or 11; the base class seeds the random source with 7.
        Assert.Contains(cls, new[] { 10, 11 });
        // Transform resets level to 1 and star to 1, marks the class discovered, and sets HP to 55
        // × 0.95.
        Assert.Equal(1, csData.Inst.GetInt(csWords.LEVEL + 1));
        Assert.Equal(1, csData.Inst.GetInt(csWords.CHARA_STAR + 1));
        Assert.Equal(1, csData.Inst.GetInt(csWords.CLASS_DISCV + cls));
        Assert.Equal(55f * 0.95f, csData.Inst.GetFloat(csWords.HP + 1));
        Assert.NotEqual("", csData.Inst.GetString(csWords.TRAIT + 1));
        Assert.True(Windows[14].activeSelf);

        Headless.Run(0.6f);
        TapScreen();
        Assert.Equal("oldking", ((UISprite)Scenes.Get(Tutorial, "develSprite")).spriteName);
        // Escape closes the merc box and moves the tutorial on to window 5.
        Headless.PressKey("escape");
        Headless.Step(1);
        Assert.False(csLobbyManager.Inst.MercBox.activeSelf);
        Assert.True(Windows[5].activeSelf);

        Tutorial.Chapter();
        Assert.True(csLobbyManager.Inst.ChapterBox.activeSelf);
        Tutorial.Stage();
        Headless.Step(2);
        // After Stage, the lobby stays in the TUTORIAL state.
        Assert.Equal(csLobbyManager.UISTATE.TUTORIAL, csLobbyManager.Inst.uiState);
        Tutorial.Stage2();
        Headless.Step(2);
        Assert.True(Windows[8].activeSelf);
        Tutorial.DeploySelect();
        Tutorial.DeployChara();
        // DeployChara places unit 2 on place 4.
        Assert.Equal(2, csDeployBoxManager.Inst.Locs[4]);
        Assert.True(Windows[10].activeSelf);

        Tutorial.StartBtn();
        Headless.Step(2);
        Assert.Equal(1, csData.Inst.GetInt(csWords.LOCATION + 5));
        Assert.Equal(2, csData.Inst.GetInt(csWords.LOCATION + 4));
        // The start goes first to the event scene; 10 more seconds lead into battle.
        Assert.Equal("event", Headless.LoadedScene);
        Headless.Run(10f);
        Assert.Equal("battle", Headless.LoadedScene);
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void UnderEnglishTheTutorialIsRemoved()
    {
        // Under the default English language, the tutorial object is removed and the lobby opens
        // in its normal state with place 4 already holding unit 2.
        OpenLobby();
        Assert.Null(Tutorial);
        Assert.Equal(csLobbyManager.UISTATE.LOBBY, csLobbyManager.Inst.uiState);
        Assert.Equal(2, csData.Inst.GetInt(csWords.LOCATION + 4));
    }
}
