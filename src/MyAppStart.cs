/*
 * Sets up the IronSource ad network and holds back its init until a consent choice is stored under
 * the PlayerPrefs key myconcent (1 accepted, 2 denied, 0 or missing not yet chosen). Start shows
 * the consent prompt while no choice is stored and inits right away only for a stored 1 or 2.
 * SetGameConsent, called with the player's answer, stores the choice and inits. OnApplicationPause
 * passes pause state to the SDK.
 */
using UnityEngine;

public class MyAppStart : MonoBehaviour
{
    
    public static string uniqueUserId = "obvevelUrUnity";

    public static string appKey = "YOUR_IRONSOURCE_APP_KEY";


    public enum GDPRConsent
    {
        Unset = 0,
        Accept = 1,
        Deny = 2
    }



    string consent = "";

    private int value;

    public GameObject concentPromptObj;

    public FENLANO.In_App_Purchase_Manager theIAPManager;


    // Use this for initialization
    void Start()
    {
        Debug.Log("unity-script: MyAppStart Start called");

        IronSourceConfig.Instance.setClientSideCallbacks(true);

        string id = IronSource.Agent.getAdvertiserId();
        Debug.Log("unity-script: IronSource.Agent.getAdvertiserId : " + id);

        Debug.Log("unity-script: IronSource.Agent.validateIntegration");
        IronSource.Agent.validateIntegration();

        Debug.Log("unity-script: unity version" + IronSource.unityVersion());

        Debug.Log("unity-script: IronSource.Agent.init");
        IronSource.Agent.setUserId(id);
        

        // GetInt returns 0 when the key is missing, so value is 0 both for a stored 0 and for no
        // choice yet.
        value = PlayerPrefs.GetInt("myconcent");

        // Any stored positive choice hides the prompt.
        if (PlayerPrefs.GetInt("myconcent") > 0)
            if (concentPromptObj != null)
                concentPromptObj.SetActive(false);

        // The prompt shows when the key is missing or holds 0.
        if (!PlayerPrefs.HasKey("myconcent"))
        {
            if (concentPromptObj != null)
                concentPromptObj.SetActive(true);

        }
        else if (PlayerPrefs.GetInt("myconcent") == 0)
            if (concentPromptObj != null)
                concentPromptObj.SetActive(true);




        // The network starts here only with a stored choice; before the player has chosen,
        // SetGameConsent starts it.
        if (value == 1)
        {
            consent = "0";
            IronSource.Agent.setConsent(true);
            IronSource.Agent.init(appKey);
        }
        else if (value == 2)
        {
            consent = "1";
            IronSource.Agent.setConsent(false);
            IronSource.Agent.init(appKey);
        }

    }

    // Update is called once per frame
    void Update()
    {
	
	}





    /// <summary>
    /// An argument of 0 or 1 grants consent and stores 1. Any other argument denies consent and
    /// stores 2, so the stored value is never 0 after this call. The parameter hides the field of
    /// the same name, so the field Start read is not changed here.
    /// </summary>
    public void SetGameConsent(int value)
    {
        if (value == 0 || value == 1)
        {
            consent = "0";
            PlayerPrefs.SetInt("myconcent", 1);
            IronSource.Agent.setConsent(true);
            IronSource.Agent.init(appKey);
        }
        else
        {
            consent = "1";
            PlayerPrefs.SetInt("myconcent", 2);
            IronSource.Agent.setConsent(false);
            IronSource.Agent.init(appKey);

        }

    }



    /// <summary>
    /// Unity calls this on pause and resume, and the flag is passed to the SDK as is.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        Debug.Log("unity-script: OnApplicationPause = " + isPaused);
        IronSource.Agent.onApplicationPause(isPaused);
    }

    
}
