// Stand-in for the Unity Ads service (UnityEngine.Advertisements): Initialize makes it ready, and a
// shown ad answers on a later frame, never inside Show. A test may set readiness or the next answer.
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
        public static bool isInitialized, ready;
        public static ShowResult nextResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode) => isInitialized = ready = true;
        public static bool IsReady(string placementId) => ready;

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = nextResult;
            nextResult = ShowResult.Finished;
            Debug.Log("ad: " + placementId);
            Engine.nextFrame.Add(() => options.resultCallback(result));
        }
    }
}
