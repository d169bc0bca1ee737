/*
 * Wraps the Google Play connection for leaderboards and achievements. Awake subscribes to the
 * connection-result event, OnDestroy unsubscribes while the connection singleton still exists, and
 * Start connects half a second later. Each public call acts only while connected; the two Show
 * methods start a connection instead. Exceptions are caught and shown in an Android dialog only in
 * debug builds.
 */
using UnityEngine;
using System.Collections;

public class csGooglePlay : MonoBehaviour
{
    static csGooglePlay inst;

    public static csGooglePlay Inst
    {
        get
        {
            if (inst == null) inst = FindObjectOfType<csGooglePlay>();
            return inst;
        }
    }

    void OnDestroy()
    {
        if (!SA_Singleton<GooglePlayConnection>.IsDestroyed)
        {
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        }
    }

    void Awake()
    {
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        SA_Singleton<GooglePlayConnection>.Instance.Connect();
    }

    /// <summary>
    /// 점수 갱신
    /// </summary>
    public void SummitScore(string str, int score)
    {
        try
        {
            // When not connected, the score is dropped, not queued.
            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {
                SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(str, score);
            }
        }
        catch (System.Exception ex)
        {
            if (Debug.isDebugBuild) AndroidMessage.Create("ERROR", ex.ToString());
        }
    }

    /// <summary>
    /// 업적 잠금 해제
    /// </summary>
    public void UnlockAcheive(string str)
    {
        try
        {
            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {
                // Unlocks an achievement only if its state is revealed; any other state is left
                // untouched.
                if (SA_Singleton<GooglePlayManager>.Instance.GetAchievement(str).state == GPAchievementState.STATE_REVEALED)
                    SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(str);
            }
        }
        catch (System.Exception ex)
        {
            if (Debug.isDebugBuild) AndroidMessage.Create("ERROR", ex.ToString());
        }
    }

    /// <summary>
    /// 업적 UI 보여줌
    /// </summary>
    public void ShowAchievement()
    {
        try
        {
            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {
                SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
            }
            else SA_Singleton<GooglePlayConnection>.Instance.Connect();
        }
        catch (System.Exception ex)
        {
            if (Debug.isDebugBuild) AndroidMessage.Create("ERROR", ex.ToString());
        }
    }

    /// <summary>
    /// 리더보드 UI 보여줌
    /// </summary>
    public void ShowLeaderBoards()
    {
        try
        {
            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {
                SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
            }
            else SA_Singleton<GooglePlayConnection>.Instance.Connect();
        }
        catch (System.Exception ex)
        {
            if (Debug.isDebugBuild) AndroidMessage.Create("ERROR", ex.ToString());
        }
    }

    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            SA_Singleton<GooglePlayManager>.Instance.LoadAchievements();
            // Resubmits the saved best score on every successful connect, which covers scores
            // dropped while offline.
            SummitScore("YOUR_LEADERBOARD_ID", csData.Inst.GetInt(csWords.HIGHEST));
            // The GOOGLEPLAY flag is set before UnlockAch starts, so that unlock pass runs only
            // once per saved data.
            if (csData.Inst.GetInt("GOOGLEPLAY") == 0)
            {
                csData.Inst.Set("GOOGLEPLAY", 1);
                // csUpdate must be on the same GameObject, or csu is null and the next line
                // throws.
                var csu = GetComponent<csUpdate>();
                csu.StartCoroutine("UnlockAch");
            }
        }
    }
}
