// Stand-in for Unity Ads (not the service): there is no ad service here, so no ad is ready and
// Show reports Failed, unless a test's own call sets an ad ready and the result it gives. As a real
// ad plays first, the result is reported on the next frame, not before Show returns.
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
        static bool ready;
        static ShowResult result = ShowResult.Failed;
        static Action pending;

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult shown = ready ? result : ShowResult.Failed;
            pending += () => options?.resultCallback?.Invoke(shown);
        }

        /// <summary>Run by the engine each frame: reports the results of the ads shown before it.</summary>
        internal static void Deliver()
        {
            Action results = pending;
            pending = null;
            results?.Invoke();
        }

        /// <summary>For a test only: makes an ad ready, ending with the given result.</summary>
        public static void SetReadyForTest(ShowResult showResult)
        {
            ready = true;
            result = showResult;
        }

        internal static void Reset()
        {
            ready = false;
            result = ShowResult.Failed;
            pending = null;
        }
    }
}
