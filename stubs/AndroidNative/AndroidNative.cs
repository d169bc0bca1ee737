// Stand-in for the Android Native plug-in (SA_Singleton, Google Play, AdMob, analytics, dialogs,
// share, push, Twitter): a plain stand-in that lets the game's code run without a device. Sign-in
// succeeds on Connect; achievements and scores are kept in memory; the rest records what it did in
// Headless.Records.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum TextAnchor { UpperLeft, LowerCenter }

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T inst;
    public static T instance
    {
        get
        {
            if (inst == null)
            {
                inst = new GameObject(typeof(T).Name).AddComponent<T>();
                DontDestroyOnLoad(inst);
            }
            return inst;
        }
    }
    public static T Instance { get { return instance; } }
    public static bool IsDestroyed { get { return !ReferenceEquals(inst, null) && inst == null; } }
    internal static bool Exists { get { return inst != null; } }
}

internal static class AN
{
    internal static void Record(string what) { Headless.Record(what); }
}

// ---------- start ----------
public class PackageAppInfo
{
    public string versionCode;
    public string packageName;
}

/// <summary>Reports this stand-in's own package, never the genuine one; no setting changes it.</summary>
public class AndroidAppInfoLoader : SA_Singleton<AndroidAppInfoLoader>
{
    public static event Action<PackageAppInfo> ActionPacakgeInfoLoaded;
    public PackageAppInfo PacakgeInfo = new PackageAppInfo();
    public void LoadPackageInfo()
    {
        PacakgeInfo.versionCode = "1";
        PacakgeInfo.packageName = "org.headless.standin";
        ActionPacakgeInfoLoaded?.Invoke(PacakgeInfo);
    }
}

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
    public void EnableImmersiveMode() { }
}

public static class AndroidMessage
{
    public static void Create(string title, string message) { AN.Record("message " + title + ": " + message); }
}

// ---------- Google Play ----------
public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }
public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED, STATE_HIDDEN }

public class GooglePlayConnectionResult
{
    public bool IsSuccess;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
    GPConnectionState state;
    public static GPConnectionState State { get { return Exists ? instance.state : GPConnectionState.STATE_DISCONNECTED; } }
    public void Connect()
    {
        state = GPConnectionState.STATE_CONNECTED;
        AN.Record("Google Play connected");
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { IsSuccess = true });
    }
}

public class GPAchievement
{
    public GPAchievementState state = GPAchievementState.STATE_REVEALED;
}

/// <summary>Achievements (revealed until unlocked) and best scores, in memory.</summary>
public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public readonly Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();
    public readonly Dictionary<string, int> scores = new Dictionary<string, int>();
    public GPAchievement GetAchievement(string id)
    {
        if (!achievements.TryGetValue(id, out GPAchievement a)) achievements[id] = a = new GPAchievement();
        return a;
    }
    public void UnlockAchievementById(string id) { GetAchievement(id).state = GPAchievementState.STATE_UNLOCKED; }
    public void LoadAchievements() { }
    public void SubmitScoreById(string id, int score)
    {
        if (!scores.TryGetValue(id, out int best) || score > best) scores[id] = score;
    }
    public void ShowAchievementsUI() { AN.Record("achievements UI"); }
    public void ShowLeaderBoardsUI() { AN.Record("leaderboards UI"); }
}
