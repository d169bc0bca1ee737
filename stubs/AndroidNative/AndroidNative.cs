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
    /// <summary>Destroyed in this run of the game (a restart makes a new one).</summary>
    public static bool IsDestroyed { get { return !ReferenceEquals(inst, null) && inst == null && inst.generation == World.generation; } }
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
    readonly Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();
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
        AN.Record("score " + id + " " + score);
        if (!scores.TryGetValue(id, out int best) || score > best) scores[id] = score;
    }
    public void ShowAchievementsUI() { AN.Record("achievements UI"); }
    public void ShowLeaderBoardsUI() { AN.Record("leaderboards UI"); }
}

// ---------- ads and analytics ----------
public enum GADBannerSize { BANNER }

public class GoogleMobileAdBanner
{
    public int id;
    public void Show() { AN.Record("banner shown"); }
    public void Hide() { AN.Record("banner hidden"); }
}

/// <summary>Banners show and hide; an interstitial closes as soon as it is shown.</summary>
public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    public event Action OnInterstitialClosed;
    readonly List<GoogleMobileAdBanner> banners = new List<GoogleMobileAdBanner>();
    bool interstitialLoaded;
    public void Init(string adUnitId) { }
    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        var b = new GoogleMobileAdBanner { id = banners.Count + 1 };
        banners.Add(b);
        AN.Record("banner created");
        return b;
    }
    public void DestroyBanner(int id) { banners.RemoveAll(b => b.id == id); }
    public void LoadInterstitialAd() { interstitialLoaded = true; }
    public void ShowInterstitialAd()
    {
        if (!interstitialLoaded) return;
        interstitialLoaded = false;
        AN.Record("interstitial");
        OnInterstitialClosed?.Invoke();
    }
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
    public void StartTracking() { }
    public void SendView(string view) { AN.Record("view " + view); }
    public void SendEvent(string category, string action, string label, long value, string key, string keyValue)
    {
        AN.Record("event " + category + " " + action + " " + label + " " + value + " " + key + " " + keyValue);
    }
}

// ---------- dialogs, share, utility ----------
public enum AndroidDialogResult { RATED, REMIND, DECLINED }

/// <summary>Keeps its ActionComplete until the host answers it (Answer).</summary>
public class AndroidRateUsPopUp : MonoBehaviour
{
    public event Action<AndroidDialogResult> ActionComplete;
    public static AndroidRateUsPopUp Create(string title, string message, string url)
    {
        AN.Record("rate popup " + title);
        var popup = new GameObject("AndroidRateUsPopUp").AddComponent<AndroidRateUsPopUp>();
        DontDestroyOnLoad(popup);
        return popup;
    }
    /// <summary>Host-facing: the player's answer.</summary>
    public void Answer(AndroidDialogResult result)
    {
        ActionComplete?.Invoke(result);
        Destroy(gameObject);
    }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message) { AN.Record("share " + message); }
}

public static class AndroidToast
{
    public static void ShowToastNotification(string text, int duration) { AN.Record("toast " + text); }
}

public static class AndroidNativeUtility
{
    public static void ShowPreloader(string title, string message) { AN.Record("preloader " + title); }
    public static void HidePreloader() { }
}

public enum AN_PlusBtnSize { SIZE_STANDARD }
public enum AN_PlusBtnAnnotation { ANNOTATION_BUBBLE }

public class AN_PlusButton
{
    public bool IsShowed;
    public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation) { }
    public void SetGravity(TextAnchor anchor) { }
    public void Show() { IsShowed = true; AN.Record("+1 shown"); }
    public void Hide() { IsShowed = false; AN.Record("+1 hidden"); }
}

// ---------- push and Twitter ----------
/// <summary>The host delivers a notification with Deliver.</summary>
public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService>
{
    public static event Action<string, Dictionary<string, object>, bool> ActionGameThriveNotificationReceived;
    public void InitOneSignalNotifications() { }
    /// <summary>Host-facing: a notification arrives.</summary>
    public static void Deliver(string message, Dictionary<string, object> data, bool isActive)
    {
        ActionGameThriveNotificationReceived?.Invoke(message, data, isActive);
    }
}

public class TWResult
{
    public bool IsSucceeded;
}

/// <summary>The host completes a post with CompletePost.</summary>
public class AndroidTwitterManager : SA_Singleton<AndroidTwitterManager>
{
    public event Action<TWResult> OnPostingCompleteAction;
    public void Init() { }
    /// <summary>Host-facing: the post that the player made finishes.</summary>
    public void CompletePost(bool succeeded) { OnPostingCompleteAction?.Invoke(new TWResult { IsSucceeded = succeeded }); }
}
