// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad can be had here, so none is ever ready; only a
// test's own call to Ready may ready one and choose how it ends.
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
        static ShowResult? ready;

        public static void Initialize(string gameId) { Console.WriteLine("Unity Ads: init " + gameId); }
        public static bool IsReady() { return ready != null; }

        /// <summary>For tests only: readies one ad that ends with the given result.</summary>
        public static void Ready(ShowResult result) { ready = result; }

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            if (ready == null) return;
            ShowResult result = ready.Value;
            ready = null;
            Console.WriteLine("Unity Ads: video " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
