// Stand-ins for the Facebook SDK (Facebook.Unity.FB) and the GameAnalytics SDK (GameAnalytics.Initialize):
// no service is reached; each call logs what it was asked.
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Marks the SDK initialised and calls back.</summary>
        public static void Init(System.Action onInitComplete, System.Action<bool> onHideUnity)
        {
            Debug.Log("FB.Init");
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }
    }
}

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("GameAnalytics.Initialize");
        }
    }
}
