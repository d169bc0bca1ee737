/*
 * Unlocks Google Play achievements from saved lifetime counters read through csData.Inst.GetInt.
 * The HIGHEST, KILL and DEATH values are each compared against rising thresholds. UnlockAch is a
 * coroutine, so it only runs through StartCoroutine. It waits one frame after each unlock request,
 * and a counter below its first threshold requests nothing. Updator has an empty body.
 */
using System.Collections;
using UnityEngine;

public class csUpdate : MonoBehaviour
{
	public void Updator()
	{

	}

	/// <summary>
	/// Each test h &gt; n - 1 means h is at least n. For example, a HIGHEST of 250 requests the 100
	/// and 200 achievements and skips the rest. Every threshold already reached is requested again
	/// on each run, so repeated runs repeat earlier requests.
	/// </summary>
	IEnumerator UnlockAch()
	{
		int h = csData.Inst.GetInt(csWords.HIGHEST);
        if (h > 100 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQAQ");
            // Yielding until the end of the frame spaces the unlock requests one frame apart.
            yield return new WaitForEndOfFrame();
        }
        if (h > 200 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQAg");
            yield return new WaitForEndOfFrame();
        }
        if (h > 300 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQAw");
            yield return new WaitForEndOfFrame();
        }
        if (h > 400 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQBA");
            yield return new WaitForEndOfFrame();
        }
        if (h > 500 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQBQ");
            yield return new WaitForEndOfFrame();
        }
        if (h > 600 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQBg");
            yield return new WaitForEndOfFrame();
        }
        if (h > 700 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQBw");
            yield return new WaitForEndOfFrame();
        }
        if (h > 800 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQCA");
            yield return new WaitForEndOfFrame();
        }
        if (h > 900 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQCQ");
            yield return new WaitForEndOfFrame();
        }
        if (h > 1000 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQCg");
            yield return new WaitForEndOfFrame();
        }
        // h is reused for the kill count, with thresholds from 100 up to 20000. Reaching 1500
        // kills, for instance, requests the first four kill achievements.
        h = csData.Inst.GetInt(csWords.KILL);
        if (h > 100 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQCw");
            yield return new WaitForEndOfFrame();
        }
        if (h > 500 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQDA");
            yield return new WaitForEndOfFrame();
        }
        if (h > 1000 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQDQ");
            yield return new WaitForEndOfFrame();
        }
        if (h > 1500 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQDg");
            yield return new WaitForEndOfFrame();
        }
        if (h > 2000 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQDw");
            yield return new WaitForEndOfFrame();
        }
        if (h > 5000 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQEA");
            yield return new WaitForEndOfFrame();
        }
        if (h > 10000 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQEQ");
            yield return new WaitForEndOfFrame();
        }
        if (h > 20000 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQEg");
            yield return new WaitForEndOfFrame();
        }
        // The death count comes last, with thresholds from 10 to 1000. The final branch has no
        // yield because nothing follows it.
        h = csData.Inst.GetInt(csWords.DEATH);
        if (h > 10 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQEw");
            yield return new WaitForEndOfFrame();
        }
        if (h > 50 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQFA");
            yield return new WaitForEndOfFrame();
        }
        if (h > 100 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQFQ");
            yield return new WaitForEndOfFrame();
        }
        if (h > 200 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQFg");
            yield return new WaitForEndOfFrame();
        }
        if (h > 500 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQFw");
            yield return new WaitForEndOfFrame();
        }
        if (h > 1000 - 1)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("CgkI052-zNQSEAIQGA");
        }
	}
}
