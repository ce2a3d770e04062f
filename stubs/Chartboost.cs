// Stand-in for the Chartboost ad SDK: no ad server is reached; an interstitial asked for at a
// location is ready at once, and showing it uses it up (auto-caching asks for the next) and logs a
// line.
using System.Collections.Generic;

namespace ChartboostSDK
{
    public enum CBLocation
    {
        Default
    }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();
        static bool autoCache;
        public static int interstitialsShown;

        public static void setAutoCacheAds(bool autoCacheAds) { autoCache = autoCacheAds; }
        public static void cacheInterstitial(CBLocation location) { cached.Add(location); }
        public static bool hasInterstitial(CBLocation location) { return cached.Contains(location); }

        public static void showInterstitial(CBLocation location)
        {
            if (!cached.Remove(location)) return;
            interstitialsShown++;
            UnityEngine.Debug.Log("Chartboost interstitial shown at " + location);
            if (autoCache) cached.Add(location);
        }
    }
}
