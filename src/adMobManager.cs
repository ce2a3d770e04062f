using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class adMobManager : MonoBehaviour
{
	public enum GDPRConsent
	{
		Unset = 0,
		Accept  =1,
		Deny  = 2,
	};
	static adMobManager _instance = null;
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
    int value;
    string consent;

    void Awake()
	{
		// The first instance is kept; any later copy destroys its own object.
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
        // This object survives scene loads. Other scripts can use myAdmobInstance only after this
        // Start has run.
        DontDestroyOnLoad(gameObject);
		myAdmobInstance = this;

		// GetInt returns 0 when the key is missing, so "no key" and a stored 0 (Unset) both show
		// the prompt. This requires concentPromptObj to be assigned.
		value = PlayerPrefs.GetInt("myconcent");
		if (!PlayerPrefs.HasKey("myconcent"))
		{
			concentPromptObj.SetActive(true);
		}
		else if (PlayerPrefs.GetInt("myconcent") == 0)
		{
			concentPromptObj.SetActive(true);
		}
			
		// A stored 0 or 1 sets consent "0"; a stored 2 sets "1".
		if (value == 0 || value == 1)
		{
            consent = "0";
		}
		else
		{
            consent = "1";
		}
		 // This must run before RequestInterstitial, which requests nothing while adsAllowed is
		 // false.
		 SetAdsOnOff();
        RequestInterstitial();
	}
    private void RequestInterstitial()
    {
        Debug.Log("Ads requested");

        if (adsAllowed)
        {
            RequestPlayInterStital();
            RequestLevelsInterStital();
            RequestExitInterStital();
        }
    }

    private void RequestPlayInterStital()
    {
    }
    private void RequestExitInterStital()
    {
    }
    private void RequestLevelsInterStital()
    {
    }

	
	public void ShowInterAdPlay()
	{
    }


	public void ShowInterAdExit()
	{
    }
	
	public void ShowInterAdLevelCompletion()
	{
    }
    void OnApplicationQuit()
    {
    }

    //MyAdsFunctions
    public void HandleOnAdClosedPlay(object sender, EventArgs args)
    {
    }
    public void HandleOnAdClosedLevels(object sender, EventArgs args)
    {
    }
    public void HandleOnAdClosedExit(object sender, EventArgs args)
    {
    }

    public void SetAdsOnOff()
    {
        // Only a stored 1 disables ads; a missing key or any other value enables them.
        if (PlayerPrefs.GetInt("ADS_OFF") == 1)
        {
            adsAllowed = false;
        }
        else
        {
            adsAllowed = true;
        }
    }
	
	/// <summary>
	/// A value of 0 or 1 stores 1 (Accept); any other value stores 2 (Deny).
	/// </summary>
	public void SetGameConsent(int value)
	{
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
	
	public void ShowConcent()
	{
		concentPromptObj.SetActive(true);
	}
}
