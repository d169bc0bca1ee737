// Test helper: a fresh world per test, with a temporary save folder and the example's scenes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "tapbattle-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveDir);
        Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "English");
        Environment.SetEnvironmentVariable("APP42_STORAGE_DIR", Path.Combine(saveDir, "app42"));
        Headless.Reset();
        Headless.Seed(7);
        Scenes.RegisterAll();
    }

    /// <summary>A restart of the game: the world is emptied and the save folder kept.</summary>
    protected void Restart()
    {
        Headless.Reset();
    }

    /// <summary>
    /// Behind the licence check, as the tests begin: the splash scene's persistent objects, a
    /// seeded save, then the lobby.
    /// </summary>
    protected void OpenLobby(Action<csData> seed = null)
    {
        Scenes.PersistentObjects();
        if (seed != null) seed(csData.Inst);
        Headless.LoadScene("setting");
        Headless.Step(2);
    }

    /// <summary>From the lobby's chapter and stage boxes to the deploy box.</summary>
    protected static void OpenDeployBox(int chapter, int stage)
    {
        csLobbyManager.Inst.ChapterBtn();
        csLobbyManager.Inst.SelectStage(new GameObject(chapter.ToString()));
        Headless.Step(1);
        var label = new GameObject().AddComponent<UILabel>();
        label.text = (stage + 1).ToString();
        csLobbyManager.Inst.SelectStage2(label);
        csLobbyManager.Inst.Ready();
        Headless.Step(1);
    }

    /// <summary>The deploy box's start button, with the saved party.</summary>
    protected static void StartStage(int chapter, int stage)
    {
        OpenDeployBox(chapter, stage);
        csDeployBoxManager.Inst.StartBtn();
        Headless.Step(3);
    }

    /// <summary>A tap on the side the head panel shows (right) or on the other side.</summary>
    protected static void Tap(csPanel head, bool right)
    {
        bool headRight = head.blockLoc == csPanel.BLOCKLOC.RIGHT;
        Headless.Touch(headRight == right ? new Vector2(1100, 100) : new Vector2(100, 100));
        Headless.Step(1);
    }

    /// <summary>The four seeded units on places 0..3, the others empty.</summary>
    protected static void PartyOfFour(csData d)
    {
        for (int place = 0; place < 6; place++) d.Set(csWords.LOCATION + place, place < 4 ? place + 1 : 0);
    }

    /// <summary>A right tap; true when exactly the units the head panel showed strike.</summary>
    protected static bool RightTapStrikesWithTheHead(csPanel head)
    {
        var party = csGrid.Inst.GridUnits.Take(6).Where(u => u).Select(u => u.GetComponent<Animation>()).ToList();
        var shown = head.playerScs.Select(u => u.GetComponent<Animation>()).ToList();
        party.ForEach(a => a.playing = null);
        Tap(head, true);
        Headless.Step(2);
        return party.Where(a => a.playing != null).ToHashSet().SetEquals(shown);
    }

    protected static T Find<T>(string path) where T : Component
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    protected static void Click(GameObject button)
    {
        button.SendMessage("OnClick");
    }

    public void Dispose()
    {
        Headless.Reset();
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }
}
