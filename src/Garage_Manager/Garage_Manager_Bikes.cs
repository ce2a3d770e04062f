/*
 * Drives a garage screen that shows one bike object from allBikes at a time, spins it under mouse
 * swipes, and keeps per-bike unlock flags and upgrade levels in PlayerPrefs. Start, NextBike and
 * PrevBike pick an index, activate only that object, pass the index to theIDLS.settings and save
 * it under "BI_Las". Each selection calls GetCurrentBikeStats, which reads the bike's three-digit
 * config string and lock flag into currentBikeConfig, currentBikeLocked and
 * currentBikePurchaseCost. The upgrade and clear methods rewrite that string, so the stats must be
 * read again after they run. Update runs MouseRotation before the timer and rotation steps that
 * use the state it sets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garage_Manager
{
	public class Garage_Manager_Bikes : MonoBehaviour
	{
		private void Start()
		{
			theIDLS = FindObjectOfType<ILDS>();
			// GetInt returns 0 when the key is missing, so a first run shows the bike at index 0;
			// the stored index is used directly and must lie in 0..allBikes.Length-1.
			currentBikeIndex = PlayerPrefs.GetInt("BI_Las");
			foreach (GameObject gameObject in allBikes)
			{
				gameObject.SetActive(false);
			}
			allBikes[currentBikeIndex].SetActive(true);
			currentBike = allBikes[currentBikeIndex].transform;
			GetCurrentBikeStats();
			theIDLS.settings.bikeIndex = currentBikeIndex;
			PlayerPrefs.SetInt("BI_Las", currentBikeIndex);
		}

		/// <summary>
		/// OnEnable runs before Start on the first enable, so this relies on the serialized
		/// currentBikeIndex until Start restores the saved one.
		/// </summary>
		private void OnEnable()
		{
			currentBike = allBikes[currentBikeIndex].transform;
		}

		private void Update()
		{
			if (startRot)
			{
				// MouseRotation runs before the timer block, so on the release frame it divides by
				// the full hold time before startTime is zeroed below.
				MouseRotation();
			}
			if (incStartTime)
			{
				startTime += Time.deltaTime;
			}
			else if (!incStartTime)
			{
				startTime = 0f;
			}
			// LerpAngle and DeltaAngle work modulo 360, so the bike turns the short way toward
			// targetY, and the lerp hands back to the idle spin once it is within 10 degrees.
			if (smoothLerp)
			{
				currentBike.localEulerAngles = new Vector3(0f, Mathf.LerpAngle(currentBike.localEulerAngles.y, targetY, targetSwipeSpeed * Time.deltaTime), 0f);
			}
			if (Mathf.Abs(Mathf.DeltaAngle(currentBike.localEulerAngles.y, targetY)) <= 10f)
			{
				doRotate = true;
				smoothLerp = false;
			}
			if (doRotate && startRot)
			{
				// Idle spin at normalRotSpeed degrees per second in the direction of the last
				// swipe, paused from mouse press until the release or the end of a lerp sets
				// doRotate again.
				currentBike.localEulerAngles += new Vector3(0f, normalRotSpeed * Time.deltaTime * lastRotDir, 0f);
			}
			// F11 resets the upgrade levels of the shown bike, and its stats are read again.
			if (Input.GetKeyDown(KeyCode.F11))
			{
				ClearPurchasesForCurrentBike();
				GetCurrentBikeStats();
			}
		}

		private void MouseRotation()
		{
			if (Input.GetMouseButtonDown(0))
			{
				// Pressing stops both the lerp and the idle spin, so the bike holds still while
				// the button is down.
				endPos = new Vector2(0f, 0f);
				startPos = Input.mousePosition;
				startTime = 0f;
				smoothLerp = false;
				doRotate = false;
			}
			if (Input.GetMouseButton(0))
			{
				endPos = Input.mousePosition;
				incStartTime = true;
				float swipeDistance = endPos.x - startPos.x;
				if (Mathf.Abs(swipeDistance) >= 10f)
				{
				
				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				endPos = Input.mousePosition;
				incStartTime = false;
				float swipeDistance = endPos.x - startPos.x;
				// Pixels per second over the whole hold; for example 200 px in 0.1 s gives 2000,
				// under the default cap of 10000.
				float swipeSpeed = swipeDistance / startTime;
				if (swipeSpeed > swipeSpeedCap || swipeSpeed < -swipeSpeedCap)
				{
					if (swipeSpeed < 0f)
					{
						swipeSpeed = -swipeSpeedCap;
					}
					else
					{
						swipeSpeed = swipeSpeedCap;
					}
				}
				// Swipes shorter than 10 px are ignored, and the idle spin goes on.
				if (Mathf.Abs(swipeDistance) >= 10f)
				{
					// Spin direction is opposite to the swipe sign, so a swipe to the right leaves
					// the idle spin turning at -1.
					lastRotDir = Mathf.Sign(-swipeSpeed);
					if (swipeDistance < 0f)
					{
						targetSwipeSpeed = Mathf.Abs(swipeSpeed * swipeSpeedCompressor);
						// With 2000 px/s and the default compressor 0.01 this gives targetY = y -
						// 20 * 50 = y - 1000 degrees, and 20 is also the lerp rate.
						targetY = currentBike.localEulerAngles.y + -swipeSpeed * swipeSpeedCompressor * 50f;
						smoothLerp = true;
					}
					else
					{
						targetSwipeSpeed = Mathf.Abs(swipeSpeed * swipeSpeedCompressor);
						targetY = currentBike.localEulerAngles.y + -swipeSpeed * swipeSpeedCompressor * 50f;
						smoothLerp = true;
					}
				}
				else
				{
					doRotate = true;
				}
			}
		}

		public void NextBike()
		{
			// Wraps around the list: with four bikes, index 3 goes to 0.
			if (currentBikeIndex != allBikes.Length - 1)
			{
				currentBikeIndex++;
			}
			else
			{
				currentBikeIndex = 0;
			}
			currentBike = allBikes[currentBikeIndex].transform;
			GetCurrentBikeStats();
			foreach (GameObject gameObject in allBikes)
			{
				gameObject.SetActive(false);
			}
			allBikes[currentBikeIndex].SetActive(true);
			theIDLS.settings.bikeIndex = currentBikeIndex;
			PlayerPrefs.SetInt("BI_Las", currentBikeIndex);
		}

		public void PrevBike()
		{
			// Wraps backward: index 0 goes to the last bike.
			if (currentBikeIndex != 0)
			{
				currentBikeIndex--;
			}
			else
			{
				currentBikeIndex = allBikes.Length - 1;
			}
			currentBike = allBikes[currentBikeIndex].transform;
			GetCurrentBikeStats();
			foreach (GameObject gameObject in allBikes)
			{
				gameObject.SetActive(false);
			}
			allBikes[currentBikeIndex].SetActive(true);
			theIDLS.settings.bikeIndex = currentBikeIndex;
			PlayerPrefs.SetInt("BI_Las", currentBikeIndex);
		}

		/// <summary>
		/// Fills currentBikeConfig from the selected bike's stored config string, whose characters
		/// 0, 1 and 2 are the handling, brakes and engine levels, and sets each upgrade cost to the
		/// bike's base cost times (level + 1).
		/// </summary>
		public void GetCurrentBikeStats()
		{
			string config = string.Empty;
			switch (currentBikeIndex)
			{
			// Index 0 is always unlocked; indexes 1 to 3 count as locked while their unlock key
			// reads 0, which is also the value of a missing key.
			case 0:
				currentBikeLocked = false;
				Debug.Log("Getting upgrade config for Enduro.");
				config = PlayerPrefs.GetString("EN_Con");
				bikername = "BISON";
				break;
			case 1:
				if (PlayerPrefs.GetInt("UL_SC") == 0)
				{
					currentBikeLocked = true;
					currentBikePurchaseCost = 20000;
				}
				else
				{
					currentBikeLocked = false;
				}
				Debug.Log("Getting upgrade config for Scooty.");
				bikername = "PANZER";
				config = PlayerPrefs.GetString("SC_Con");
				break;
			case 2:
				if (PlayerPrefs.GetInt("UL_KTM") == 0)
				{
					currentBikeLocked = true;
					currentBikePurchaseCost = 50000;
				}
				else
				{
					currentBikeLocked = false;
				}
				Debug.Log("Getting upgrade config for KTM.");
				bikername = "MAMBA";
				config = PlayerPrefs.GetString("KT_Con");
				break;
			case 3:
				if (PlayerPrefs.GetInt("UL_R1") == 0)
				{
					currentBikeLocked = true;
					currentBikePurchaseCost = 90000;
				}
				else
				{
					currentBikeLocked = false;
				}
				Debug.Log("Getting upgrade config for R1.");
				bikername = "SPECTRA";
				config = PlayerPrefs.GetString("R1_Con");
				break;
			// For any other index the config stays empty, becomes "000" below without being saved,
			// and the cost step that follows sets nothing.
			default:
				Debug.LogError("Something is wrong here !!");
				break;
			}
			// A bike with no saved config is given "000" and it is stored, so the upgrade methods
			// later find a three-character string to edit.
			if (string.IsNullOrEmpty(config))
			{
				config = "000";
				if (currentBikeIndex == 0)
				{
					PlayerPrefs.SetString("EN_Con", config);
				}
				else if (currentBikeIndex == 1)
				{
					PlayerPrefs.SetString("SC_Con", config);
				}
				else if (currentBikeIndex == 2)
				{
					PlayerPrefs.SetString("KT_Con", config);
				}
				else if (currentBikeIndex == 3)
				{
					PlayerPrefs.SetString("R1_Con", config);
				}
			}
			// Example: index 1 with "120" gives handling 1, brakes 2, engine 0, so engine costs
			// 700*1 = 700, brakes 700*3 = 2100 and handling 700*2 = 1400 with the default base.
			currentBikeConfig.currentEngineLevel = int.Parse(config.Substring(2, 1));
			currentBikeConfig.currentBrakesLevel = int.Parse(config.Substring(1, 1));
			currentBikeConfig.currentHandlingLevel = int.Parse(config.Substring(0, 1));
			if (currentBikeIndex == 0)
			{
				currentBikeConfig.engineUpgradeCost = baseUpgradeCost_Edruono * (currentBikeConfig.currentEngineLevel + 1);
				currentBikeConfig.brakesUpgradeCost = baseUpgradeCost_Edruono * (currentBikeConfig.currentBrakesLevel + 1);
				currentBikeConfig.handlingUpgradeCost = baseUpgradeCost_Edruono * (currentBikeConfig.currentHandlingLevel + 1);
				return;
			}
			if (currentBikeIndex == 1)
			{
				currentBikeConfig.engineUpgradeCost = baseUpgradeCost_Scooter * (currentBikeConfig.currentEngineLevel + 1);
				currentBikeConfig.brakesUpgradeCost = baseUpgradeCost_Scooter * (currentBikeConfig.currentBrakesLevel + 1);
				currentBikeConfig.handlingUpgradeCost = baseUpgradeCost_Scooter * (currentBikeConfig.currentHandlingLevel + 1);
				return;
			}
			if (currentBikeIndex == 2)
			{
				currentBikeConfig.engineUpgradeCost = baseUpgradeCost_KTM * (currentBikeConfig.currentEngineLevel + 1);
				currentBikeConfig.brakesUpgradeCost = baseUpgradeCost_KTM * (currentBikeConfig.currentBrakesLevel + 1);
				currentBikeConfig.handlingUpgradeCost = baseUpgradeCost_KTM * (currentBikeConfig.currentHandlingLevel + 1);
				return;
			}
			if (currentBikeIndex == 3)
			{
				currentBikeConfig.engineUpgradeCost = baseUpgradeCost_R1 * (currentBikeConfig.currentEngineLevel + 1);
				currentBikeConfig.brakesUpgradeCost = baseUpgradeCost_R1 * (currentBikeConfig.currentBrakesLevel + 1);
				currentBikeConfig.handlingUpgradeCost = baseUpgradeCost_R1 * (currentBikeConfig.currentHandlingLevel + 1);
			}
		}

		public void IncreaseEngineLevelByOne()
		{
			// Levels stop at 3, so every level fits in a single digit of the config string, and a
			// locked bike cannot be upgraded.
			if (currentBikeConfig.currentEngineLevel < 3 && !currentBikeLocked)
			{
				currentBikeConfig.currentEngineLevel++;
				Debug.Log("Increased Engine level by 1");
				string config = string.Empty;
				if (currentBikeIndex == 0)
				{
					config = PlayerPrefs.GetString("EN_Con");
				}
				else if (currentBikeIndex == 1)
				{
					config = PlayerPrefs.GetString("SC_Con");
				}
				else if (currentBikeIndex == 2)
				{
					config = PlayerPrefs.GetString("KT_Con");
				}
				else if (currentBikeIndex == 3)
				{
					config = PlayerPrefs.GetString("R1_Con");
				}
				// Swaps only the engine digit; "120" becomes "12" and then "121".
				config = config.Remove(2, 1);
				config = config.Insert(2, currentBikeConfig.currentEngineLevel.ToString());
				if (currentBikeIndex == 0)
				{
					PlayerPrefs.SetString("EN_Con", config);
				}
				else if (currentBikeIndex == 1)
				{
					PlayerPrefs.SetString("SC_Con", config);
				}
				else if (currentBikeIndex == 2)
				{
					PlayerPrefs.SetString("KT_Con", config);
				}
				else if (currentBikeIndex == 3)
				{
					PlayerPrefs.SetString("R1_Con", config);
				}
				// Reads the string just saved, which also raises engineUpgradeCost to match the
				// new level.
				GetCurrentBikeStats();
			}
		}

		public void IncreaseBrakesLevelByOne()
		{
			if (currentBikeConfig.currentBrakesLevel < 3 && !currentBikeLocked)
			{
				currentBikeConfig.currentBrakesLevel++;
				Debug.Log("Increased Brakes level by 1");
				string config = string.Empty;
				if (currentBikeIndex == 0)
				{
					config = PlayerPrefs.GetString("EN_Con");
				}
				else if (currentBikeIndex == 1)
				{
					config = PlayerPrefs.GetString("SC_Con");
				}
				else if (currentBikeIndex == 2)
				{
					config = PlayerPrefs.GetString("KT_Con");
				}
				else if (currentBikeIndex == 3)
				{
					config = PlayerPrefs.GetString("R1_Con");
				}
				// Swaps only the brakes digit, the middle character.
				config = config.Remove(1, 1);
				config = config.Insert(1, currentBikeConfig.currentBrakesLevel.ToString());
				if (currentBikeIndex == 0)
				{
					PlayerPrefs.SetString("EN_Con", config);
				}
				else if (currentBikeIndex == 1)
				{
					PlayerPrefs.SetString("SC_Con", config);
				}
				else if (currentBikeIndex == 2)
				{
					PlayerPrefs.SetString("KT_Con", config);
				}
				else if (currentBikeIndex == 3)
				{
					PlayerPrefs.SetString("R1_Con", config);
				}
				GetCurrentBikeStats();
			}
		}

		public void IncreaseHandlingLevelByOne()
		{
			if (currentBikeConfig.currentHandlingLevel < 3 && !currentBikeLocked)
			{
				currentBikeConfig.currentHandlingLevel++;
				Debug.Log("Increased Handling level by 1");
				string config = string.Empty;
				if (currentBikeIndex == 0)
				{
					config = PlayerPrefs.GetString("EN_Con");
				}
				else if (currentBikeIndex == 1)
				{
					config = PlayerPrefs.GetString("SC_Con");
				}
				else if (currentBikeIndex == 2)
				{
					config = PlayerPrefs.GetString("KT_Con");
				}
				else if (currentBikeIndex == 3)
				{
					config = PlayerPrefs.GetString("R1_Con");
				}
				// Swaps only the handling digit, the first character.
				config = config.Remove(0, 1);
				config = config.Insert(0, currentBikeConfig.currentHandlingLevel.ToString());
				if (currentBikeIndex == 0)
				{
					PlayerPrefs.SetString("EN_Con", config);
				}
				else if (currentBikeIndex == 1)
				{
					PlayerPrefs.SetString("SC_Con", config);
				}
				else if (currentBikeIndex == 2)
				{
					PlayerPrefs.SetString("KT_Con", config);
				}
				else if (currentBikeIndex == 3)
				{
					PlayerPrefs.SetString("R1_Con", config);
				}
				GetCurrentBikeStats();
			}
		}

		public void ClearPurchasesForCurrentBike()
		{
			string config = string.Empty;
			if (currentBikeIndex == 0)
			{
				config = PlayerPrefs.GetString("EN_Con");
			}
			else if (currentBikeIndex == 1)
			{
				config = PlayerPrefs.GetString("SC_Con");
			}
			else if (currentBikeIndex == 2)
			{
				config = PlayerPrefs.GetString("KT_Con");
			}
			else if (currentBikeIndex == 3)
			{
				config = PlayerPrefs.GetString("R1_Con");
			}
			// Every level goes back to 0; the stats are not refreshed here, so callers such as
			// Update call GetCurrentBikeStats afterward.
			config = "000";
			if (currentBikeIndex == 0)
			{
				PlayerPrefs.SetString("EN_Con", config);
				return;
			}
			if (currentBikeIndex == 1)
			{
				PlayerPrefs.SetString("SC_Con", config);
				return;
			}
			if (currentBikeIndex == 2)
			{
				PlayerPrefs.SetString("KT_Con", config);
				return;
			}
			if (currentBikeIndex == 3)
			{
				PlayerPrefs.SetString("R1_Con", config);
			}
		}

		/// <summary>
		/// Unlocks the current bike in memory and in PlayerPrefs; index 0 has no unlock key and
		/// only logs an error.
		/// </summary>
		public void PurchaseCurrentBike()
		{
			currentBikeLocked = false;
			if (currentBikeIndex == 1)
			{
				PlayerPrefs.SetInt("UL_SC", 1);
				return;
			}
			if (currentBikeIndex == 2)
			{
				PlayerPrefs.SetInt("UL_KTM", 1);
				return;
			}
			if (currentBikeIndex == 3)
			{
				PlayerPrefs.SetInt("UL_R1", 1);
				return;
			}
			Debug.LogError("Something is not right here !");
		}

		public GameObject[] allBikes;

		public Transform currentBike;

		public int currentBikeIndex;

		/// <summary>
		/// Scales swipe speed in pixels per second into a lerp rate and, times 50, into degrees of
		/// turn.
		/// </summary>
		public float swipeSpeedCompressor = 0.01f;

		/// <summary>
		/// Limits the swipe speed in both directions before it is scaled.
		/// </summary>
		public float swipeSpeedCap = 10000f;

		/// <summary>
		/// Gates the idle spin; cleared on press and set again on a short release or when the lerp
		/// ends.
		/// </summary>
		private bool doRotate = true;

		public float normalRotSpeed = 10f;

		private Vector2 startPos;

		private Vector2 endPos;

		/// <summary>
		/// Seconds the mouse button has been held, counted up in Update while incStartTime is true.
		/// </summary>
		private float startTime;

		private bool incStartTime;

		public bool smoothLerp;

		private float targetSwipeSpeed;

		private float targetY;

		/// <summary>
		/// Sign of the idle spin, starting at 1 and updated by each swipe of at least 10 px.
		/// </summary>
		private float lastRotDir = 1f;

		/// <summary>
		/// Turns both swipe input and the idle spin on or off.
		/// </summary>
		public bool startRot;

		/// <summary>
		/// Base upgrade costs for bike indexes 0 to 3, multiplied by (level + 1) in
		/// GetCurrentBikeStats.
		/// </summary>
		public int baseUpgradeCost_Edruono = 500;

		public int baseUpgradeCost_Scooter = 700;

		public int baseUpgradeCost_KTM = 1000;

		public int baseUpgradeCost_R1 = 1000;

		public bikesConfig currentBikeConfig;

		/// <summary>
		/// Set only while a bike reads as locked.
		/// </summary>
		public int currentBikePurchaseCost;

		public bool currentBikeLocked;

		public string bikername;

		public ILDS theIDLS;
		private ILDS theILDS;

		/// <summary>
		/// Serializable so Unity can show and save the struct as part of this component.
		/// </summary>
		[Serializable]
		public struct bikesConfig
		{
			/// <summary>
			/// Levels run from 0 to 3 and are parsed from one digit of the stored config string.
			/// </summary>
			public int currentEngineLevel;

			public int currentBrakesLevel;

			public int currentHandlingLevel;

			public int engineUpgradeCost;

			public int brakesUpgradeCost;

			public int handlingUpgradeCost;
		}
	}
}
