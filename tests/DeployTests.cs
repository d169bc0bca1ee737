// Issue: party setup, and the "load" scene that starts a battle.
using System.Linq;
using UnityEngine;
using Xunit;

public class DeployTests : GameTest
{
    /// <summary>
    /// The slot icons of the deploy box; a filled slot shows its unit's sprite, and an unused one
    /// shows "empty".
    /// </summary>
    static UISprite[] Places { get { return (UISprite[])Scenes.Get(csDeployBoxManager.Inst, "iconSprites"); } }

    /// <summary>
    /// First throws if no shown template has the id, which makes a missing unit fail the test here.
    /// </summary>
    static csDeployTemplate Template(int id)
    {
        return Object.FindObjectsOfType<csDeployTemplate>().First(t => t.GetID() == id);
    }

    [Fact]
    public void ThePartyIsArrangedAndTheBackKeySavesIt()
    {
        OpenLobby();
        OpenDeployBox(0, 1);
        // The default lineup has units in slots 4 and 5 and none in slot 0, with four unit
        // templates shown and template 1 highlighted.
        Assert.Equal("ch_0", Places[5].spriteName);
        Assert.Equal("ch_0", Places[4].spriteName);
        Assert.Equal("empty", Places[0].spriteName);
        Assert.Equal(4, Object.FindObjectsOfType<csDeployTemplate>().Length);
        Assert.True(Template(1).highlightGo.activeSelf);

        // Clicking a template and then a slot places that unit there, while clicking a placed
        // unit's template removes it from its slot.
        Click(Template(3).gameObject);
        csDeployBoxManager.Inst.SelectLoc(Places[0].gameObject);
        Assert.Equal("ch_0", Places[0].spriteName);
        Click(Template(1).gameObject);
        Assert.Equal("empty", Places[5].spriteName);

        // Escape returns to the lobby and saves the unit id of each slot, with 0 for an empty
        // slot: slot 0 holds 3, slot 4 holds 2 and slot 5 is empty.
        Headless.PressKey("escape");
        Headless.Step(1);
        Assert.Equal(csLobbyManager.UISTATE.LOBBY, csLobbyManager.Inst.uiState);
        Assert.Equal(3, csData.Inst.GetInt(csWords.LOCATION + 0));
        Assert.Equal(2, csData.Inst.GetInt(csWords.LOCATION + 4));
        Assert.Equal(0, csData.Inst.GetInt(csWords.LOCATION + 5));

        // Unit 3, dismissed, leaves the lineup the deploy box starts with.
        csLobbyManager.Inst.MercBtn();
        Click(Object.FindObjectsOfType<csMercTemplate>().First(t => t.GetID() == 3).gameObject);
        csMercManager.Inst.FireYes();
        OpenDeployBox(0, 1);
        Assert.Equal("empty", Places[0].spriteName);
        // With unit 3 dismissed, only one unit remains, so start is refused and slot 0 is saved as
        // 0.
        csDeployBoxManager.Inst.StartBtn();
        Headless.Step(2);
        Assert.Equal("Place two units or more", csLobbyManager.Inst.infoLbl.text);
        Assert.Equal(0, csData.Inst.GetInt(csWords.LOCATION + 0));
    }

    [Fact]
    public void StartNeedsTwoUnits()
    {
        OpenLobby();
        OpenDeployBox(0, 1);
        // Removing unit 1 leaves a single unit, too few to start, and the lobby scene stays
        // loaded.
        Click(Template(1).gameObject);
        csDeployBoxManager.Inst.StartBtn();
        Headless.Step(2);
        Assert.Equal("Place two units or more", csLobbyManager.Inst.infoLbl.text);
        Assert.Equal("setting", Headless.LoadedScene);
    }

    [Theory]
    [InlineData(0, 0, 0, 0, "event")]
    [InlineData(0, 0, 1, 0, "battle")]
    [InlineData(1, 3, 0, 0, "battle")]
    [InlineData(0, 0, 0, 2, "specialevent")]
    [InlineData(0, 0, 0, 8, "special")]
    public void StartGoesToTheSceneTheStageCallsFor(int chapter, int stage, int eventDone, int special, string scene)
    {
        OpenLobby(d =>
        {
            // With CLEAR_STAGE at 20, every stage in the rows below can be started. EVENT and
            // Special choose the scene: stage (0, 0) goes to "event" until EVENT is 1, Special 2
            // goes to "specialevent" and Special 8 goes to "special".
            d.Set(csWords.CLEAR_STAGE, 20);
            d.Set(csWords.EVENT, eventDone);
            d.Set(csWords.SPECIAL_EVENT, 1);
        });
        OpenDeployBox(chapter, stage);
        csData.Inst.Special = special;
        csDeployBoxManager.Inst.StartBtn();
        Headless.Step(4);
        Assert.Equal(scene, Headless.LoadedScene);
    }

    [Fact]
    public void TheKingsRoadGoesThroughLoadToTheSpecialStage()
    {
        OpenLobby();
        // KingsLoad passes through the "load" scene for one frame, then opens "special" with
        // Special set to 9.
        csDeployBoxManager.Inst.KingsLoad();
        Headless.Step(1);
        Assert.Equal("load", Headless.LoadedScene);
        Headless.Step(1);
        Assert.Equal("special", Headless.LoadedScene);
        Assert.Equal(9, csData.Inst.Special);
    }
}
