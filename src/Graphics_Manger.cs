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
	float timer;
	bool dontShowPromptAgain = false;
	//*******************

	// Use this for initialization
	void Start () 
	{
		theILDS = FindObjectOfType<ILDS>();
		FPS_WarningWindow.SetActive(false);
		theRM = GetComponent<Race_Manager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void UpdateGraphics()
	{
		// Clearing this flag marks the graphics as needing a re-apply.
		graphicsUpdatedOnce = false;
	}

	void FPS_Graphics_Switch()
	{
	}

	public void HideFPS_Window()
	{
	}

	public void ConfirmLowSettings()
	{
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
