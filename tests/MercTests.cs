// Issue: mercenaries (list, view, hire, dismiss, level up, weapons, promotion, king, trait reset).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MercTests : GameTest
{
    /// <summary>
    /// All merc tests go through this singleton after OpenMercs has opened the merc list.
    /// </summary>
    static csMercManager Merc { get { return csMercManager.Inst; } }
    /// <summary>
    /// Casts a non-public merc manager field, read by name, to UILabel.
    /// </summary>
    static UILabel Label(string field) { return (UILabel)Scenes.Get(Merc, field); }

    static csMercTemplate Row(int id)
    {
        // Finds the list row whose GetID matches; First throws if no row has that id.
        return UnityEngine.Object.FindObjectsOfType<csMercTemplate>().First(t => t.GetID() == id);
    }

    /// <summary>
    /// Opens the lobby with the seed, presses the merc button and steps one frame so the rows exist
    /// before tests look them up.
    /// </summary>
    void OpenMercs(Action<csData> seed = null)
    {
        OpenLobby(seed);
        csLobbyManager.Inst.MercBtn();
        Headless.Step(1);
    }

    void View(int id)
    {
        // Clicking a row opens that unit's info view (the MERC_VIEW state).
        Click(Row(id).gameObject);
    }

    [Fact]
    public void TheListShowsEveryOwnedUnitAndTheHirePrice()
    {
        OpenMercs();
        // The default save holds four units, so the hire price label shows 2000.
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<csMercTemplate>().Length);
        Assert.Equal("hire [ffff00]2000[-]", csLobbyManager.Inst.addUnitGoldLbl.text);
        Assert.Equal(1, Row(2).GetLevel());
        Assert.Equal(3, Row(2).GetWeaponSprite());
    }

    [Fact]
    public void ARowShowsTheUnitsInfo()
    {
        // TRAIT + 2 set to "3" should show as the first trait line, "HP + 12%".
        OpenMercs(d => d.Set(csWords.TRAIT + 2, "3"));
        View(2);
        Assert.Equal(csLobbyManager.UISTATE.MERC_VIEW, csLobbyManager.Inst.uiState);
        Assert.True(((GameObject)Scenes.Get(Merc, "charaInfoBox")).activeSelf);
        Assert.Equal("LV.1", Label("lvLbl").text);
        Assert.Equal("100 gold", Label("ugoldLbl").text);
        Assert.Equal("HP + 12%", ((UILabel[])Scenes.Get(Merc, "traitLbls"))[0].text);
    }

    [Fact]
    public void HiringTakesThePriceAndFillsTheLowestFreeSlot()
    {
        // Slot 2 is emptied, and a hire with 2500 gold leaves 1000. That charge of 1500 for three
        // owned units is below the 2000 shown for four. The remaining 1000 then fails the next
        // hire, and no further slot (checked at 5) is filled.
        OpenMercs(d => { d.Set(csWords.GOLD, 2500); d.Delete(csWords.TRUE_ID + 2); });
        Merc.HireBtn();
        Assert.Equal(1000, csData.Inst.Gold);
        Assert.Equal(1, csData.Inst.GetInt(csWords.TRUE_ID + 2));
        Assert.Equal(1, csData.Inst.GetInt(csWords.LEVEL + 2));
        Merc.HireBtn();
        Assert.Equal("Not enough gold", csLobbyManager.Inst.infoLbl.text);
        Assert.Equal(0, csData.Inst.GetInt(csWords.TRUE_ID + 5));
    }

    [Fact]
    public void DismissingReturnsTheEquipmentAndClearsThePlace()
    {
        // A ring (item 42) on the dismissed unit returns to the inventory as one item, and the
        // LOCATION + 4 entry becomes 0.
        OpenMercs(d => d.Set(csWords.RING + 2, 42));
        View(2);
        Merc.FireYes();
        Assert.Equal(0, csData.Inst.GetInt(csWords.TRUE_ID + 2));
        Assert.Equal(1, csData.Inst.GetInt(csWords.ITEM_QUANT + 42));
        Assert.Equal(0, csData.Inst.GetInt(csWords.LOCATION + 4));
        Assert.Equal(csLobbyManager.UISTATE.MERC, csLobbyManager.Inst.uiState);
    }

    [Fact]
    public void LevelUpSpendsGoldAndUsesAChosenRabbitFoot()
    {
        // Level 1 to 2 costs 100 of the 1000 gold. The chosen rabbit foot (item 150) is used up,
        // so a second level-up fails and the level stays at 2.
        OpenMercs(d => { d.Set(csWords.GOLD, 1000); d.Set(csWords.ITEM_QUANT + 150, 1); });
        View(1);
        Merc.SetRabbitFoot(true);
        Merc.Promote();
        Assert.Equal(900, csData.Inst.Gold);
        Assert.Equal(2, csData.Inst.GetInt(csWords.LEVEL + 1));
        Assert.True(csData.Inst.GetFloat(csWords.HP + 1) > 55f);
        Assert.Equal(0, csData.Inst.GetInt(csWords.ITEM_QUANT + 150));
        Merc.Promote();
        Assert.Equal("No rabbit foot left", csLobbyManager.Inst.infoLbl.text);
        Assert.Equal(2, csData.Inst.GetInt(csWords.LEVEL + 1));
    }

    [Fact]
    public void WeaponUpgradeSpendsGoldUpToTheTransformThreshold()
    {
        // From weapon level 9 an upgrade costs 130 and reaches 10. At 10 the next press opens the
        // transform box instead of spending gold.
        OpenMercs(d => { d.Set(csWords.GOLD, 1000); d.Set(csWords.WEAPON_LEVEL + 1, 9); });
        View(1);
        csWeaponManager weapons = Merc.GetComponent<csWeaponManager>();
        weapons.UpgradeBtn();
        Assert.Equal(1000 - 130, csData.Inst.Gold);
        Assert.Equal(10, csData.Inst.GetInt(csWords.WEAPON_LEVEL + 1));
        Assert.True(csData.Inst.GetFloat(csWords.WEAPON_ATK + 1) > 5f);
        weapons.UpgradeBtn();
        Assert.Equal(10, csData.Inst.GetInt(csWords.WEAPON_LEVEL + 1));
        Assert.Equal(csLobbyManager.UISTATE.TRANSFORM, csLobbyManager.Inst.uiState);
        Assert.True(Merc.TransformerBox.Box.activeSelf);

        // Transforming needs items 0 and 1 and 500 more gold, and gives weapon sprite 11 plus a
        // trait between 1 and 10.
        csData.Inst.Set(csWords.ITEM_QUANT + 0, 1);
        csData.Inst.Set(csWords.ITEM_QUANT + 1, 1);
        Merc.TransformerBox.Transformer();
        Assert.Equal(11, csData.Inst.GetInt(csWords.WEAPON_SPRITE + 1));
        Assert.InRange(int.Parse(csData.Inst.GetString(csWords.WEAPON_TRAIT + 1)), 1, 10);
        Assert.Equal(1000 - 130 - 500, csData.Inst.Gold);
    }

    [Fact]
    public void PromotionChecksMaterialsAndGoldThenPromotesTheClass()
    {
        OpenMercs(d =>
        {
            // Level 5 lets Promote open the transform box; the first attempt has no materials, so
            // the class stays 0.
            d.Set(csWords.LEVEL + 1, 5);
            d.Set(csWords.GOLD, 600);
        });
        View(1);
        Merc.Promote();
        Assert.True(Merc.TransformerBox.Box.activeSelf);
        Merc.TransformerBox.Transformer();
        Assert.Equal("Not enough materials", csLobbyManager.Inst.infoLbl.text);
        Assert.Equal(0, csData.Inst.GetInt(csWords.CLASS + 1));

        csData.Inst.Set(csWords.ITEM_QUANT + 0, 1);
        csData.Inst.Set(csWords.ITEM_QUANT + 1, 1);
        // With both materials the class becomes 10 or 11, and gold drops from 600 to 100. Item 0
        // is used up, and the skill discovered depends on the class: index 2 for class 10,
        // otherwise 1.
        Merc.TransformerBox.Transformer();
        int cls = csData.Inst.GetInt(csWords.CLASS + 1);
        Assert.Contains(cls, new[] { 10, 11 });
        Assert.Equal(100, csData.Inst.Gold);
        Assert.Equal(0, csData.Inst.GetInt(csWords.ITEM_QUANT + 0));
        Assert.Equal(1, csData.Inst.GetInt(csWords.SKILL_DISCOV + (cls == 10 ? 2 : 1)));
        Assert.NotEqual("", csData.Inst.GetString(csWords.TRAIT + 1));
        Assert.False(Merc.TransformerBox.Box.activeSelf);
    }

    [Fact]
    public void GemPromotionPaysThroughTapjoy()
    {
        OpenMercs(d => d.Set(csWords.LEVEL + 1, 5));
        View(1);
        Merc.Promote();
        // With no gems the gem promotion fails. After 15 gems are awarded it succeeds, and 5 are
        // left over, so it cost 10.
        Merc.TransformerBox.GemTransformer();
        Headless.Step(2);
        Assert.Equal("Not enough gems", csLobbyManager.Inst.infoLbl.text);
        csTapjoy.Inst.AwardCurrency(15);
        Merc.TransformerBox.GemTransformer();
        Headless.Step(2);
        Assert.Equal(5, csData.Inst.Gem);
        Assert.Contains(csData.Inst.GetInt(csWords.CLASS + 1), new[] { 10, 11 });
    }

    [Theory]
    [InlineData(50)]
    [InlineData(-5)]
    public void ALevelFiftyUnitWithTheNineJewelsBecomesTheKing(int cls)
    {
        // Both a high class (50) and a negative one (-5) must qualify for king at level 50 with
        // star 5 and the nine jewels, items 9 through 17.
        OpenMercs(d =>
        {
            d.Set(csWords.LEVEL + 1, 50);
            d.Set(csWords.CLASS + 1, cls);
            d.Set(csWords.CHARA_STAR + 1, 5);
            for (int i = 9; i < 18; i++) d.Set(csWords.ITEM_QUANT + i, 1);
        });
        View(1);
        Merc.Promote();
        Assert.Equal(csLobbyManager.UISTATE.KINGMAKER, csLobbyManager.Inst.uiState);
        Merc.KingBox.KingMaker();
        // The king gets class -1, keeps star 5 and sets the king flag. Jewel 13 is checked as used
        // up, and the view shows the level-50 cost and returns to MERC_VIEW.
        Assert.Equal(-1, csData.Inst.GetInt(csWords.CLASS + 1));
        Assert.Equal(1, csData.Inst.GetInt(csWords.IS_THERE_KING));
        Assert.Equal(5, csData.Inst.GetInt(csWords.CHARA_STAR + 1));
        Assert.Equal(csData.Inst.GetUnitLevelUpCost(50) + " gold", Label("ugoldLbl").text);
        Assert.Equal(0, csData.Inst.GetInt(csWords.ITEM_QUANT + 13));
        Assert.True(((GameObject)Scenes.Get(csLobbyManager.Inst, "kingsload")).activeSelf);
        Assert.Equal(csLobbyManager.UISTATE.MERC_VIEW, csLobbyManager.Inst.uiState);
    }

    [Fact]
    public void ACursedWeaponTraitIsRerolledForAHundredGems()
    {
        // Weapon trait 40 makes the first reset button appear; the trait is written as
        // "/"-separated values.
        OpenMercs(d => d.Set(csWords.WEAPON_TRAIT + 1, "1/11/21/40"));
        View(1);
        GameObject reset = ((GameObject[])Scenes.Get(Merc, "resetBtns"))[0];
        Assert.True(reset.activeSelf);
        // A reset needs ReadyToResetSkill before ResetSkill; with no gems it fails with a message.
        Merc.ReadyToResetSkill(reset);
        Merc.ResetSkill();
        Headless.Step(2);
        Assert.Equal("Not enough gems", csLobbyManager.Inst.infoLbl.text);
        // From 120 gems the reroll costs 100 and leaves 20. Only the last trait changes, to a
        // value between 31 and 40.
        csTapjoy.Inst.AwardCurrency(120);
        Merc.ReadyToResetSkill(reset);
        Merc.ResetSkill();
        Headless.Step(2);
        Assert.Equal(20, csData.Inst.Gem);
        string[] traits = csData.Inst.GetString(csWords.WEAPON_TRAIT + 1).Split('/');
        Assert.Equal(new[] { "1", "11", "21" }, traits.Take(3));
        Assert.InRange(int.Parse(traits[3]), 31, 40);
    }
}
