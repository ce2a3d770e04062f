using UnityEngine;
using Unity.LiveTune;
using UnityEngine.UI;
public class LT_Manager : MonoBehaviour
{
    public TunableSettings Settings;
    private static LT_Manager _instance;
    
    public string buildVersion = "1.5";
    public bool usePersistentPath = true;
    
    public Text qualityText;
    int id;
    
	[Header("Snapshot Settings")]
	public string snapShotName = string.Empty;
	public uint durationSeconds = 45;
    public static LT_Manager Instance { get { return _instance; } }
    bool startExpASAP;
    private void Awake()
    {
        //keep a single manager alive across scenes and destroy any duplicate
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        var env = LiveTune.Endpoint.Production;
        // the inspector value is replaced here, so the player build version is what init receives.
        buildVersion = Application.version;
		Settings = new TunableSettings();
		LiveTune.Init(buildVersion, usePersistentPath, Settings, HandleConfigurationSettings, env);
	    
	    //if user has already seen the splash start the tests
		if(ILDS.myInstance.shownSplashOnce) measurePerformance();
		//else flag to do the tests asap
		else startExpASAP = true;
    }
    
    void Update()
    {
	    //this runs the test after skipping through splash
	    if(startExpASAP && ILDS.myInstance.shownSplashOnce)
	    {
		    measurePerformance();
		    // clear the flag so the snapshot starts only once, not every frame.
		    startExpASAP = false;
	    }
	}

    void HandleConfigurationSettings(string settings, bool isBaseline, string segmentName)
    {
        Settings = JsonUtility.FromJson<TunableSettings>(settings);
        QualitySettings.SetQualityLevel(Settings.qualityLevel);
        qualityText.text = "Quality " + Settings.qualityLevel + " (" + segmentName + ")";
    }
	
	void OnDisable()
	{
	    // disabling or destroying the kept manager ends any snapshot still running; a duplicate
	    // destroyed in Awake leaves it alone.
	    if (_instance == this) LiveTune.EndSnapshot();
	    StopAllCoroutines();
	}

    public void measurePerformance()
    {
	    string name;

	    Debug.ClearDeveloperConsole();
		// id keeps names distinct across runs, e.g. snapShotName "Run" gives "Run0" then "Run1".
		name = snapShotName+id;
		Debug.Log("Starting snapshot : "+name);
		LiveTune.StartTimedSnapshot(name, durationSeconds);
		id++;
    }

}
