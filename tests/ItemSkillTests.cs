// Issue: items and skills boxes.
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemSkillTests : GameTest
{
    /// <summary>
    /// First throws when no template shows the id, failing the test at the lookup.
    /// </summary>
    static csItemTemplate Shown(int id)
    {
        return Object.FindObjectsOfType<csItemTemplate>().First(t => t.GetID() == id);
    }

    static UILabel Label(object owner, string field) { return (UILabel)Scenes.Get(owner, field); }

    [Fact]
    public void ItemsAreListedAndSoldOneAtATime()
    {
        // Two units of item 1 and 10 gold: selling one for 5 gold leaves 15 gold, one unit and a
        // gold label of 15.
        OpenLobby(d => { d.Set(csWords.ITEM_QUANT + 1, 2); d.Set(csWords.GOLD, 10); });
        csLobbyManager.Inst.ItemBtn();
        Headless.Step(1);
        Assert.Equal(2, Object.FindObjectsOfType<csItemTemplate>().Length);
        Assert.Equal("2", Shown(1).QuantLbl.text);
        Click(Shown(1).gameObject);
        Assert.Equal("Wood\r\nresource for upgrading", Label(csItemManager.Inst, "explainLabel").text);
        Assert.Equal("5 gold", Label(csItemManager.Inst, "sellLabel").text);
        csItemManager.Inst.Sell();
        Assert.Equal(15, csData.Inst.Gold);
        Assert.Equal(1, csData.Inst.GetInt(csWords.ITEM_QUANT + 1));
        Assert.Equal("15", csLobbyManager.Inst.goldLbl.text);
    }

    [Fact]
    public void EquippingARingChangesTheUnitAndUnequippingReturnsIt()
    {
        OpenLobby(d => d.Set(csWords.ITEM_QUANT + 42, 1));
        csLobbyManager.Inst.MercBtn();
        Headless.Step(1);
        Click(Object.FindObjectsOfType<csMercTemplate>().First(t => t.GetID() == 1).gameObject);
        // The second displayed stat is compared before and after the ring is equipped.
        float atkBefore = csMercManager.Inst.CasheMrcTmplt.GetDisplayedStats()[1];

        csItemManager.Inst.EquipmentBtn(new GameObject("0"));
        Headless.Step(1);
        Assert.Equal(csLobbyManager.UISTATE.EQUIP, csLobbyManager.Inst.uiState);
        // In the EQUIP state, Sell equips the selected ring instead of selling it: RING + 1
        // becomes 42, the item count drops to 0 and the view returns to MERC_VIEW.
        Click(Shown(42).gameObject);
        csItemManager.Inst.Sell();
        Assert.Equal(42, csData.Inst.GetInt(csWords.RING + 1));
        Assert.Equal(0, csData.Inst.GetInt(csWords.ITEM_QUANT + 42));
        Assert.True(csMercManager.Inst.CasheMrcTmplt.GetDisplayedStats()[1] > atkBefore);
        Assert.Equal("itm_42", csMercManager.Inst.RingSpr.spriteName);

        Assert.Equal(csLobbyManager.UISTATE.MERC_VIEW, csLobbyManager.Inst.uiState);

        // Choosing the same ring again unequips it, so RING + 1 goes back to 0, the count returns
        // to 1 and the ring sprite shows "empty".
        csItemManager.Inst.EquipmentBtn(new GameObject("0"));
        Headless.Step(1);
        Click(Shown(42).gameObject);
        csItemManager.Inst.Sell();
        Assert.Equal(0, csData.Inst.GetInt(csWords.RING + 1));
        Assert.Equal(1, csData.Inst.GetInt(csWords.ITEM_QUANT + 42));
        Assert.Equal("empty", csMercManager.Inst.RingSpr.spriteName);
    }

    [Fact]
    public void SkillsAreListedAndLevelledUpForGold()
    {
        OpenLobby(d => { d.Set(csWords.GOLD, 400); d.DiscoverSkill(11); });
        csSkillManager skills = csLobbyManager.Inst.GetComponent<csSkillManager>();
        csLobbyManager.Inst.SkillBtn();
        Headless.Step(1);
        // Two skill templates sit under skillInDplBx, which counts only the skill list and not any
        // other templates.
        Assert.Equal(2, Object.FindObjectsOfType<csItemTemplate>().Count(t => t.transform.parent == (Transform)Scenes.Get(skills, "skillInDplBx")));
        Click(Shown(1).gameObject);
        Assert.StartsWith("Skill 2 LV.1", Label(skills, "explainLabel").text);
        Assert.Equal("300 gold", Label(skills, "costLabel").text);

        // A level-up from level 1 costs 300 gold, so 400 goes to 100, and the template's count
        // label shows the new level.
        skills.LevelUp();
        Assert.Equal(2, csData.Inst.GetInt(csWords.SKILL_LEVEL + 1));
        Assert.Equal(100, csData.Inst.Gold);
        Assert.Equal("2", Shown(1).QuantLbl.text);
        Assert.True(csData.Inst.GetSkillPower(1, 2) > csData.Inst.GetSkillPower(1, 1));

        // With 100 gold left, the level-up is refused and the level stays at 2.
        skills.LevelUp();
        Assert.Equal("Not enough gold", csLobbyManager.Inst.infoLbl.text);
        Assert.Equal(2, csData.Inst.GetInt(csWords.SKILL_LEVEL + 1));
        Assert.Equal("skill_1", Shown(1).IconSpr.spriteName);

        // The top level: the cost shows "max" and a level-up spends nothing.
        csData.Inst.Set(csWords.SKILL_LEVEL + 1, 10);
        csData.Inst.Gold = 5000;
        Click(Shown(1).gameObject);
        Assert.Equal("max", Label(skills, "costLabel").text);
        skills.LevelUp();
        Assert.Equal(10, csData.Inst.GetInt(csWords.SKILL_LEVEL + 1));
        Assert.Equal(5000, csData.Inst.Gold);
    }
}
