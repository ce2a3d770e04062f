using UnityEngine;
using UnityEngine.UI;

public class Graphics_Manger : MonoBehaviour 
{
	/// <summary>
	/// Looked up in Start with FindObjectOfType, so it resolves to whichever ILDS exists in the
	/// scene.
	/// </summary>
	ILDS theILDS;
	Race_Manager theRM;
	public GameObject[] highGraphicsObjs;
	public GameObject[] lowGraphicsObjs;
	private bool graphicsUpdatedOnce = false;
	public typeOfMods currentMode;

	bool updateGraphics = true;

	//****FPS_Related****
	float deltaTime = 0.0f;
	bool atLowSettings = false;
	public float startTimer = 5;
	public GameObject FPS_WarningWindow;
	[Tooltip("Below this frame rate on high graphics, the player is asked to go low")]
	public float lowFPS = 25;
	float timer;
	bool dontShowPromptAgain = false;
	//*******************

	// Use this for initialization
	void Start () 
	{
		theILDS = FindObjectOfType<ILDS>();
		FPS_WarningWindow.SetActive(false);
		theRM = GetComponent<Race_Manager>();
		ReInitializeFPS_Timer();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Shows the objects of the menu's graphics choice whenever they are not applied yet.
		if (!graphicsUpdatedOnce)
		{
			atLowSettings = theILDS.settings.graphicSettings == ILDS.gameSettings.typeOfGraphicSettings.Low;
			foreach (GameObject g in highGraphicsObjs)
			{
				g.SetActive(!atLowSettings);
			}
			foreach (GameObject g in lowGraphicsObjs)
			{
				g.SetActive(atLowSettings);
			}
			graphicsUpdatedOnce = true;
		}

		// Frame time smoothed over about ten frames.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;

		if (timer > 0)
		{
			timer -= Time.deltaTime;
		}
		else
		{
			FPS_Graphics_Switch();
		}
	}

	public void UpdateGraphics()
	{
		// Clearing this flag marks the graphics as needing a re-apply.
		graphicsUpdatedOnce = false;
	}

	void FPS_Graphics_Switch()
	{
		float fps = 1.0f / deltaTime;
		if (fps < lowFPS && !atLowSettings && !dontShowPromptAgain)
		{
			FPS_WarningWindow.SetActive(true);
		}
	}

	public void HideFPS_Window()
	{
		FPS_WarningWindow.SetActive(false);
		dontShowPromptAgain = true;
	}

	public void ConfirmLowSettings()
	{
		theILDS.ApplyGraphicSettings(1);
		// Saved as the menu's SetGraphicsQuality saves it, so the next race stays low.
		PlayerPrefs.SetInt("GR_Low", 1);
		UpdateGraphics();
		FPS_WarningWindow.SetActive(false);
	}

	public void ReInitializeFPS_Timer()
	{
		// Restarts the FPS countdown from startTimer, which is 5 seconds by default.
		timer = startTimer;
	}
	/// <summary>
	/// Note that these values are game modes, not graphics levels.
	/// </summary>
	public enum typeOfMods
	{
		Impossible,
		Challenge
	}
}
