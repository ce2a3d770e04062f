/*
 * Keeps one object that loads three Google Mobile Ads interstitials for play, level finish and
 * exit. Each is shown on request when ads are allowed and it has loaded, and is reloaded after it
 * closes. Awake destroys any second instance. Start keeps the object across scenes, reads the
 * stored consent to choose the npa extra, opens the consent prompt when no choice or 0 is stored,
 * reads ADS_OFF, then requests the ads. SetGameConsent stores a new choice and requests all three
 * again.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using GoogleMobileAds.Api;

public class adMobManager : MonoBehaviour
{
	/// <summary>
	/// Values match the integers stored under myconcent.
	/// </summary>
	public enum GDPRConsent
	{
		Unset = 0,
		Accept  =1,
		Deny  = 2,
	};
	static adMobManager _instance = null;
	/// <summary>
	/// Set in Start, separately from _instance, which Awake uses for the duplicate check.
	/// </summary>
	public static adMobManager myAdmobInstance;
	public bool adsAllowed = true;
    bool hasShownOnce = false;
    [Tooltip("Assign the Android IDs here")]
    public string interAndroidIDPlay;
    [Tooltip("Assign the Android IDs here")]
    public string interAndroidIDGameFinish;
    [Tooltip("Assign the Android IDs here")]
    public string interAndroidIDGameExit;
    public GameObject concentPromptObj;
    public InterstitialAd interstitialPlay;
    public InterstitialAd interstitialLevels;
    public InterstitialAd interstitialExit;
    int value;
    string consent;

    void Awake()
	{
		if( _instance != null && _instance != this ) 
		{
			Destroy(gameObject);
		}
		else
		{
		   _instance = this;
		}
	}
	
	void Start ()
	{
        DontDestroyOnLoad(gameObject);
		myAdmobInstance = this;

		// GetInt returns 0 for a missing key, so value is 0 both before any choice and for a
		// stored Unset.
		value = PlayerPrefs.GetInt("myconcent");
		if (!PlayerPrefs.HasKey("myconcent"))
		{
			concentPromptObj.SetActive(true);
		}
		else if (PlayerPrefs.GetInt("myconcent") == 0)
		{
			concentPromptObj.SetActive(true);
		}
			
		// Only a stored 1 (Accept) sets consent "0"; no choice yet or a stored 2 sets "1", so ads
		// stay non-personalised until the player accepts.
		if (value == 1)
		{
            consent = "0";
		}
		else
		{
            consent = "1";
		}
		 SetAdsOnOff();
        RequestInterstitial();
	}
    private void RequestInterstitial()
    {
        Debug.Log("Ads requested");

        // With ads off nothing is requested and the three ad fields keep their earlier values,
        // null at first.
        if (adsAllowed)
        {
            RequestPlayInterStital();
            RequestLevelsInterStital();
            RequestExitInterStital();
        }
    }

    private void RequestPlayInterStital()
    {
        // Each request builds a new ad object with its close handler and the current npa value.
        interstitialPlay = new InterstitialAd(interAndroidIDPlay);
        interstitialPlay.OnAdClosed += HandleOnAdClosedPlay;
        interstitialPlay.LoadAd(new AdRequest.Builder().AddExtra("npa", consent).Build());
    }
    private void RequestExitInterStital()
    {
        interstitialExit = new InterstitialAd(interAndroidIDGameExit);
        interstitialExit.OnAdClosed += HandleOnAdClosedExit;
        interstitialExit.LoadAd(new AdRequest.Builder().AddExtra("npa", consent).Build());
    }
    private void RequestLevelsInterStital()
    {
        interstitialLevels = new InterstitialAd(interAndroidIDGameFinish);
        interstitialLevels.OnAdClosed += HandleOnAdClosedLevels;
        interstitialLevels.LoadAd(new AdRequest.Builder().AddExtra("npa", consent).Build());
    }

	
	public void ShowInterAdPlay()
	{
        // adsAllowed is tested first, so IsLoaded is not reached on an ad that was never requested
        // because ads were off.
        if (adsAllowed && interstitialPlay.IsLoaded())
        {
            interstitialPlay.Show();
        }
    }


	public void ShowInterAdExit()
	{
        if (adsAllowed && interstitialExit.IsLoaded())
        {
            interstitialExit.Show();
        }
    }
	
	public void ShowInterAdLevelCompletion()
	{
        if (adsAllowed && interstitialLevels.IsLoaded())
        {
            interstitialLevels.Show();
        }
    }
    void OnApplicationQuit()
    {
        // With ADS_OFF nothing was requested, so there may be nothing to destroy.
        if (interstitialPlay != null)
        {
            interstitialPlay.Destroy();
        }
        if (interstitialLevels != null)
        {
            interstitialLevels.Destroy();
        }
        if (interstitialExit != null)
        {
            interstitialExit.Destroy();
        }
    }

    //MyAdsFunctions
    public void HandleOnAdClosedPlay(object sender, EventArgs args)
    {
        // An interstitial is shown once, so closing destroys it and loads a fresh one under the
        // same ID.
        interstitialPlay.Destroy();
        RequestPlayInterStital();
    }
    public void HandleOnAdClosedLevels(object sender, EventArgs args)
    {
        interstitialLevels.Destroy();
        RequestLevelsInterStital();
    }
    public void HandleOnAdClosedExit(object sender, EventArgs args)
    {
        interstitialExit.Destroy();
        RequestExitInterStital();
    }

    public void SetAdsOnOff()
    {
        // Only a stored 1 turns ads off; a missing key reads 0 and leaves them on.
        if (PlayerPrefs.GetInt("ADS_OFF") == 1)
        {
            adsAllowed = false;
        }
        else
        {
            adsAllowed = true;
        }
    }
	
	public void SetGameConsent(int value)
	{
		// Inputs 0 and 1 both store Accept (1) with npa "0". Any other value stores Deny (2) with
		// npa "1", for example SetGameConsent(2).
		if (value == 0 || value == 1)
		{
        consent = "0";
		PlayerPrefs.SetInt("myconcent",1);
            RequestInterstitial();
		}
		else
		{
        consent = "1";
		PlayerPrefs.SetInt("myconcent",2);

            RequestInterstitial();
		}
	}
	
	/// <summary>
	/// Only reopens the prompt; the stored choice stays until SetGameConsent runs.
	/// </summary>
	public void ShowConcent()
	{
		concentPromptObj.SetActive(true);
	}
}
