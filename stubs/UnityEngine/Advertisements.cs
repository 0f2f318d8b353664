// Stand-in for the engine's video-ads service (UnityEngine.Advertisements). Nothing here initializes it, so no
// placement is ever ready and a show reports Failed on the next frame.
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
        public static bool debugMode;

        public static bool IsReady(string placementId) => false;

        public static void Show(string placementId, ShowOptions options)
            => Engine.Later(() => options.resultCallback?.Invoke(ShowResult.Failed));
    }
}
