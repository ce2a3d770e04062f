using UnityEngine;
//NOTE: Used to store information that can be carried between scenes and used across
public class ILDS : MonoBehaviour
{
	static ILDS _instance;
	public static ILDS myInstance{get{ return _instance;}}
	/// <summary>
	/// DontDestroyOnLoad is called before the duplicate check, and any later copy then destroys
	/// itself, so only the first instance survives scene loads.
	/// </summary>
	private void Awake()
	{
		//make this object flow to next scene
		DontDestroyOnLoad(gameObject);
		//Check if instance already exists
		if(_instance != null)
		{
			//destroy this instance
			Destroy(gameObject);
		}
		else
		{
			_instance = this;
		}
	}

	/// <summary>
	/// Settings
	/// </summary>
	[Tooltip("Settings:")]
	public gameSettings settings;

	/// <summary>
	/// Game Flow Bools
	/// </summary>
	public bool openInGarage;
	public bool shownSplashOnce = false;

	[System.Serializable]
	public class gameSettings
	{
		public typeOfGraphicSettings graphicSettings;
		/// <summary>
		/// Kept here so the bike and level choices carry across scene loads.
		/// </summary>
		public int bikeIndex;
		public int levelChosen;
		public enum typeOfGraphicSettings
		{
			Low,
			High
		}
	}


	/// <summary>
	/// 0 is high and 1 is low, the reverse of the enum's order.
	/// </summary>
	public void ApplyGraphicSettings(int i)
	{
		if (i == 0)
		{
			settings.graphicSettings = gameSettings.typeOfGraphicSettings.High;
		}
		else
		{
			settings.graphicSettings = gameSettings.typeOfGraphicSettings.Low;
		}
	}
}
