// Issue: build and the start (splash scene): the save, the version check, the splash and the tables.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>
    /// transform.Find reaches children whether or not they are active, so this label can be looked
    /// up even while GameObject.Find would miss the panel, as it does at 90.
    /// </summary>
    static UILabel VersionLabel() { return GameObject.Find("Splash").transform.Find("VersionPanel/Label").GetComponent<UILabel>(); }

    /// <summary>
    /// Runs three launches in one save folder: a fresh one that seeds defaults, one after edits
    /// that must keep them, and one after DeleteAll that must seed the defaults again.
    /// </summary>
    [Fact]
    public void FirstLaunchSeedsTheSaveAndLaterLaunchesKeepIt()
    {
        Headless.LoadScene("splash");
        Headless.Step(1);
        csData d = csData.Inst;
        // The seeded party puts unit 1 on place 5 and unit 2 on place 4.
        Assert.Equal(1, d.GetInt(csWords.LOCATION + 5));
        Assert.Equal(2, d.GetInt(csWords.LOCATION + 4));
        // Exactly units 1 to 4 are seeded, so the check at 21 stops at 5.
        for (int i = 1; i <= 4; i++) Assert.Equal(1, d.GetInt(csWords.TRUE_ID + i));
        Assert.Equal(0, d.GetInt(csWords.TRUE_ID + 5));
        Assert.Equal(1, d.GetInt(csWords.SKILL_DISCOV + 0));
        Assert.Equal(5, d.GetInt(csWords.ITEM_QUANT + 150));
        Assert.Equal(1, d.GetInt(csWords.TUTORIAL));
        // The rate is read from PlayerPrefs, not from the csData save.
        Assert.Equal(30, PlayerPrefs.GetInt(csWords.RATE));
        Assert.Equal(9, d.MaxChar);
        Assert.Equal(0, d.Gold);

        d.Set(csWords.GOLD, 1234);
        d.Set(csWords.ITEM_QUANT + 150, 2);
        // A MUSIC value of 1 reads back at 37 as muted music, while the SFX flag stays unmuted.
        d.Set(csWords.MUSIC, 1);
        Restart();
        Headless.LoadScene("splash");
        Headless.Step(1);
        Assert.Equal(2, csData.Inst.GetInt(csWords.ITEM_QUANT + 150));
        Assert.Equal(1234, csData.Inst.Gold);
        Assert.True(csData.Inst.IsMscMute);
        Assert.False(csData.Inst.IsSFXMute);

        // After DeleteAll, the next launch sees an empty save and reseeds it, so quantity 150 is
        // back to 5 and gold to 0.
        csData.Inst.DeleteAll();
        Restart();
        Headless.LoadScene("splash");
        Headless.Step(1);
        Assert.Equal(5, csData.Inst.GetInt(csWords.ITEM_QUANT + 150));
        Assert.Equal(0, csData.Inst.Gold);
        Assert.Empty(Headless.Errors);
    }

    /// <summary>
    /// Each string becomes one line of the file, under the folder that the base class's
    /// APP42_STORAGE_DIR points into.
    /// </summary>
    void WriteVersionDocument(params string[] docs)
    {
        string folder = Path.Combine(saveDir, "app42", "UPDATOR", "Check");
        Directory.CreateDirectory(folder);
        File.WriteAllLines(Path.Combine(folder, "556653d0e4b095cfd2f01cbf.json"), docs);
    }

    [Fact]
    public void VersionCheckReadsTheLastDocumentAndMarksThePackage()
    {
        // Static fields keep their values between tests in one process, so they are reset before
        // this scene can set them.
        csVersion.updateCode = -1; csVersion.isCheckComplete = false; csVersion.isGajja = false;
        // With codes 12 and 15 in order, the check must report 15, the last document, not the
        // first.
        WriteVersionDocument("{\"code\":\"12\"}", "{\"code\":\"15\"}");
        Headless.LoadScene("splash");
        Headless.Step(1);
        Assert.True(csVersion.isCheckComplete);
        Assert.Equal(15, csVersion.updateCode);
        Assert.Equal(1, csVersion.currentCode);
        Assert.True(csVersion.isGajja);
    }

    [Fact]
    public void AFailedVersionQueryStillCompletesTheCheck()
    {
        // No document is written, so the query fails; the check must still complete and leave
        // updateCode at its reset value of -1.
        csVersion.updateCode = -1; csVersion.isCheckComplete = false;
        Headless.LoadScene("splash");
        Headless.Step(1);
        Assert.True(csVersion.isCheckComplete);
        Assert.Equal(-1, csVersion.updateCode);
    }

    [Theory]
    [InlineData("English", "Get Genuine ")]
    [InlineData("Korean", "진짜 ")]
    public void SplashFillsTheBarThenStopsOnTheGenuineGameMessage(string language, string message)
    {
        Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", language);
        WriteVersionDocument("{\"code\":\"1\"}");
        Headless.LoadScene("splash");
        // At 0.05-second steps, 0.5 seconds leaves the bar near half full, which is why 89 allows
        // 0.45 to 0.55.
        Headless.Run(0.5f, 0.05f);
        UISprite bar = GameObject.Find("Splash/Bar").GetComponent<UISprite>();
        Assert.InRange(bar.fillAmount, 0.45f, 0.55f);
        // GameObject.Find returns only active objects, so null here means the panel is not shown
        // yet.
        Assert.Null(GameObject.Find("Splash/VersionPanel"));
        // After 3 more seconds the bar is full and the panel shows the message plus extra text,
        // while the scene stays on splash.
        Headless.Run(3f, 0.05f);
        Assert.Equal(1f, bar.fillAmount);
        Assert.StartsWith(message, VersionLabel().text);
        Assert.True(VersionLabel().text.Length > message.Length);
        Assert.True(VersionLabel().gameObject.activeInHierarchy);
        Assert.Equal("splash", Headless.LoadedScene);
    }

    [Fact]
    public void TablesAndTextsComeFromTheShippedFiles()
    {
        Headless.LoadScene("splash");
        csData d = csData.Inst;
        Assert.Equal("resource for upgrading", d.GetItemDescription(d.GetItemStat(1)));
        Assert.Equal("bring good luck when level up", d.GetItemDescription(d.GetItemStat(150)));
        // Item 0 has an empty description.
        Assert.Equal("", d.GetItemDescription(d.GetItemStat(0)));
        string ring = d.GetItemDescription(d.GetItemStat(42));
        // Descriptions carry bracketed colour tags, with [-] closing each one.
        Assert.StartsWith("[FE2E2E]atk+2[-] [FFBF00]atk + ", ring);
        string necklace = d.GetItemDescription(d.GetItemStat(78));
        Assert.Contains("[58FA58]hp+10[-]", necklace);
        Assert.Contains("[FFFF00]", necklace);

        Assert.Equal(0, d.GetStar(0));
        Assert.Equal(1, d.GetStar(11));
        Assert.Equal(5, d.GetStar(69));
        // The star table holds -2 for id 12, and id -1 gives -1.
        Assert.Equal(-2, d.GetStar(12));
        Assert.Equal(-1, d.GetStar(-1));
        Assert.Equal(1, d.GetWeaponStar(10));
        Assert.Equal(2, d.GetWeaponStar(11));
        Assert.Equal(0, d.GetWeaponStar(101));

        // The first four unit level-up costs must fit within the 460 gold the tutorial grants,
        // since its five LevelUp calls spend exactly that.
        Assert.True(d.GetUnitLevelUpCost(1) + d.GetUnitLevelUpCost(2) + d.GetUnitLevelUpCost(3) + d.GetUnitLevelUpCost(4) <= 460);
        Assert.True(d.GetUnitLevelUpCost(50) > d.GetUnitLevelUpCost(1));
        Assert.True(d.GetWeaponLevelUpCost(99) > d.GetWeaponLevelUpCost(1));
        Assert.True(d.GetSkillLevelUpCost(2) > d.GetSkillLevelUpCost(1));
        Assert.True(d.GetSkillPower(0, 2) > d.GetSkillPower(0, 1));
        // Each value row is a comma-separated list of ten fields.
        Assert.Equal(10, d.GetUnitValue(0).Split(',').Length);
        Assert.Equal(10, d.GetWeaponValue(8).Split(',').Length);
        Assert.Equal(10, d.GetSkillValue(5).Split(',').Length);

        Assert.Equal("Rabbit foot", d.GetItemString(150, out int price));
        Assert.Equal(20, price);
        Assert.Equal("Sell", Linguist.instance.GetString(StringUID.SELL));
        Assert.Equal("Reset", Linguist.instance.GetString(StringUID.RESET));

        // Switching to Korean changes the texts that the same calls return, so the tables are
        // looked up by language on each call.
        Linguist.instance.SetLanguage(LanguageUID.KOREAN);
        Assert.Equal("업그레이드 재료", d.GetItemDescription(d.GetItemStat(1)));
        Assert.StartsWith("[FE2E2E]공격력+2[-]", d.GetItemDescription(d.GetItemStat(42)));
        Assert.Equal("토끼발", d.GetItemString(150, out price));
        Assert.Equal("판매", Linguist.instance.GetString(StringUID.SELL));
    }
}
