// Stand-in for the Together (TGSDK) ad SDK, written from what the game calls. It plays no ad:
// ShowAd reports a shown and closed (rewarded) ad at once.
using System;

namespace Together
{
    public static class TGSDK
    {
        const string AdName = "standin-ad";

        static bool initialized;
        static bool preloaded;

        public static Action<string, string> AdShowSuccessCallback;
        public static Action<string, string, string> AdShowFailedCallback;
        public static Action<string, string, bool> AdCloseCallback;
        public static Action<string, string> AdClickCallback;

        public static void Initialize(string appid)
        {
            initialized = true;
        }

        public static void PreloadAd()
        {
            preloaded = true;
        }

        public static bool CouldShowAd(string scene)
        {
            return initialized && preloaded;
        }

        public static void ShowAd(string scene)
        {
            AdShowSuccessCallback?.Invoke(scene, AdName);
            AdCloseCallback?.Invoke(scene, AdName, true);
        }
    }
}
