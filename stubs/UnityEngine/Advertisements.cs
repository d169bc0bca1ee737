// Stand-in for Unity Ads (UnityEngine.Advertisements): supported and ready; a shown ad answers
// Finished, as if the viewer watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static void Initialize(string gameId, bool testMode) { }
        public static bool IsReady(string zoneId) { return true; }
        public static void Show(string zoneId, ShowOptions options)
        {
            Headless.Record("ad " + zoneId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
