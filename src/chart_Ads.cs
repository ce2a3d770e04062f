/*
 * Keeps a single Chartboost interstitial helper alive across scene loads and shows an interstitial
 * on request unless ads are turned off. Awake destroys any later copy, so chart_AdsInstance stays
 * the first one. Start turns on auto caching and caches a Default-location ad for ShowAds to use.
 */
using UnityEngine;

public class chart_Ads : MonoBehaviour {

    public static chart_Ads chart_AdsInstance;

    private void Awake()
    {
        if (chart_AdsInstance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            chart_AdsInstance = this;
        }

    }

    // Use this for initialization
    void Start () {

        ChartboostSDK.Chartboost.setAutoCacheAds(true);
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);

	}
	
	// Update is called once per frame
	void Update () {
	
	}






    public void ShowAds()
    {

        // ADS_OFF reads 0 when unset, so ads show until a value of 1 or more is stored.
        if (PlayerPrefs.GetInt("ADS_OFF") < 1)
        {

            print("chartboost");
            if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
            {
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
            }
            else
            {
                // Nothing is shown on this call. Caching lets a later call find an ad ready.
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
            }
        }

    }

}
