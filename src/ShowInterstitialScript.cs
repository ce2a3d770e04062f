using UnityEngine;

/// <summary>
/// Shows an ironSource interstitial from the menu and the race; like chart_Ads, one lasts across
/// scenes.
/// </summary>
public class ShowInterstitialScript : MonoBehaviour
{
    public static ShowInterstitialScript instance;

    void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }

    public void ShowInterstitialButtonClicked()
    {
        if (PlayerPrefs.GetInt("ADS_OFF") < 1)
        {
            // With none loaded yet, this only asks for one for a later call.
            if (IronSource.Agent.isInterstitialReady())
            {
                IronSource.Agent.showInterstitial();
            }
            else
            {
                IronSource.Agent.loadInterstitial();
            }
        }
    }
}
