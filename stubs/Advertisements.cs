// Plain stand-in for the Unity Ads API, written from this project's calls. There is no ad network
// here: no ad is ever ready unless a test's own call makes one ready.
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
        private static bool s_ready;
        private static ShowResult s_result;

        public static bool IsReady(string placementId) { return s_ready; }

        // The ad is used up; the callback gets the result the test chose.
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = s_ready ? s_result : ShowResult.Failed;
            s_ready = false;
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }

        /// <summary>For tests only: makes one ad ready that ends with the given result.</summary>
        public static void SetReadyForTest(ShowResult result)
        {
            s_ready = true;
            s_result = result;
        }
    }
}
