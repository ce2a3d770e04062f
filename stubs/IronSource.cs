// Stand-in for the ironSource mediation SDK: no ad server is reached; it keeps the app key it is
// given, and an interstitial that is loaded after init is ready at once. A load and a show each log
// a line.
public class IronSourceConfig
{
    public static readonly IronSourceConfig Instance = new IronSourceConfig();

    public void setClientSideCallbacks(bool status) { }
}

public class IronSource
{
    public static readonly IronSource Agent = new IronSource();

    public string appKey;
    public bool interstitialReady;
    public int interstitialsShown;

    public static string unityVersion() { return UnityEngine.Application.version; }

    public string getAdvertiserId() { return UnityEngine.SystemInfo.deviceUniqueIdentifier; }
    public void validateIntegration() { UnityEngine.Debug.Log("IronSource integration: stand-in, no adapters"); }
    public void setUserId(string id) { }
    public void setConsent(bool consent) { }
    public void init(string appKey) { this.appKey = appKey; }
    public void onApplicationPause(bool pause) { }

    public void loadInterstitial()
    {
        interstitialReady = appKey != null;
        if (interstitialReady) UnityEngine.Debug.Log("ironSource interstitial loaded");
    }
    public bool isInterstitialReady() { return interstitialReady; }

    public void showInterstitial()
    {
        if (!interstitialReady) return;
        interstitialReady = false;
        interstitialsShown++;
        UnityEngine.Debug.Log("ironSource interstitial shown");
    }
}
