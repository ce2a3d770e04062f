/*
 * Drives the garage screen on top of the Garage_Manager_Bikes component on the same object, which
 * owns the current bike, its lock state, costs and upgrade levels. Update finds the current bike's
 * stats lazily and syncs the RGB sliders and upgrade panel the first time. After that it mirrors
 * the bike name, the purchase button and any running color randomization every frame. The sliders
 * recolor the bike's material through listeners, and NextBike and PrevBike resync them when the
 * bike changes. Upgrades and the bike purchase spend the "PL_Money" value in PlayerPrefs and
 * report refusals through Dialogue_Creator.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Garage_Manager
{
	public class Garage_Manager_Button : MonoBehaviour 
	{
		Garage_Manager_Bikes theGMB;
		//**********************For RGB Respray Sliders************************
		//------ Reference ------
		[Header ("For RGB Respray Sliders")]
		public GameObject resprayUI;
		public GameObject otherButtons;
		public Button customizeButton;
	
		public Slider redSliderRespray;
		public Slider greenSliderRespray;
		public Slider blueSliderRespray;

		public Button randomizeBTN;

		//For Updating the Amount Value in Text
		public Text redAmtText;
		public Text greenAmtText;
		public Text blueAmtText;

		/// <summary>
		/// Guards the one-time initial sync in Update; later syncs happen in NextBike and PrevBike.
		/// </summary>
		bool slidersUpdatedOnce = false;

		/// <summary>
		/// Stays null until Update reads it from theGMB.currentBike; the slider listeners write
		/// into this bike's material.
		/// </summary>
		public Garage_Manager_BikeStats currentBike;

		//**********************************************************************

		//****************************Configuration*****************************
		[Header ("Configuration Related")]
		public Image engineLevel;
		public Text engineUGCostText;

		public Image brakesLevel;
		public Text brakesUGCostText;

		public Image handlingLevel;
		public Text handlingUGCostText;

		/// <summary>
		/// True only during the half-second window opened by StartRandomizationOfColor.
		/// </summary>
		bool randomizationStart;
		//**********************************************************************

		//***************************Purchase Bike UI***************************
		[Header ("For bike purchasing")]
		public GameObject bikePurchaseBTN;
		public Text bikePurchaseText;
		public Text bikeNameText;
		//**********************************************************************
       
       
        // Use this for initialization
        void Start () 
		{
			theGMB = GetComponent<Garage_Manager_Bikes>();
			// Starts with the respray panel hidden and the other buttons shown.
			ShowResprayUI(false);
			customizeButton.gameObject.SetActive(false);
        }
       
       
        // Update is called once per frame
        void Update () 
		{
			if(currentBike == null)
			{
				currentBike = theGMB.currentBike.GetComponent<Garage_Manager_BikeStats>();
			}

			// Slider values are read from the bike before listeners are added, so loading them
			// does not fire OnValueChangedRGB.
			if(currentBike != null && !slidersUpdatedOnce)
			{
				GetSliderValuesFromBike();
				FillConfigDetailsForCurrentBike();
				AddRGBListeners();
				slidersUpdatedOnce = true;
			}
				// Refreshed every frame so the label follows whatever bike theGMB currently shows.
				bikeNameText.text = theGMB.bikername;

			if(theGMB.currentBikeLocked)
			{
				bikePurchaseBTN.SetActive(true);
				bikePurchaseText.text = theGMB.currentBikePurchaseCost.ToString();
			}
			else
			{
				bikePurchaseBTN.SetActive(false);
			}

			// Each random value set here fires the slider listeners, so the material changes color
			// every frame for the 0.5 seconds, and the randomize button stays disabled until the
			// window ends.
			if(randomizationStart)
			{
				redSliderRespray.value = Random.Range (0f, 1f);
				greenSliderRespray.value = Random.Range (0f, 1f);
				blueSliderRespray.value = Random.Range (0f, 1f);
				randomizeBTN.interactable = false;
			}
			else
			{
				randomizeBTN.interactable = true;
			}
        }


		public void NextBike ()
		{
			theGMB.NextBike();
			currentBike = theGMB.currentBike.GetComponent<Garage_Manager_BikeStats>();
			FillConfigDetailsForCurrentBike();

			// Listeners are removed first so loading the new bike's color does not fire them, and
			// re-added after so each slider keeps one listener instead of stacking a copy on every
			// bike change.
			RemoveRGBListeners();
			GetSliderValuesFromBike();
			AddRGBListeners();
		}

		public void PrevBike ()
		{
			theGMB.PrevBike();
			currentBike = theGMB.currentBike.GetComponent<Garage_Manager_BikeStats>();
			FillConfigDetailsForCurrentBike();

			RemoveRGBListeners();
			GetSliderValuesFromBike();
			AddRGBListeners();
		}

//***********************************For RGB Respray Sliders*************************************

		public void ShowResprayUI(bool flag)
		{
			resprayUI.SetActive(flag);
			otherButtons.gameObject.SetActive(!flag);
		}

		void OnValueChangedRGB()
		{
            Debug.Log("listener was called!");
			// The material itself is edited, so the color shows on the bike model at once; this
			// Color constructor sets alpha to 1.
			currentBike.Info.mainColorMat.color = new Color (redSliderRespray.value, greenSliderRespray.value, blueSliderRespray.value);

			// Percentages are truncated, not rounded: a value of 0.999 shows "99%".
			redAmtText.text = (int)(redSliderRespray.value * 100) + "%";
			greenAmtText.text = (int)(greenSliderRespray.value * 100) + "%";
			blueAmtText.text = (int)(blueSliderRespray.value * 100) + "%";
		}

		void AddRGBListeners()
		{
			redSliderRespray.onValueChanged.AddListener(delegate {OnValueChangedRGB();});
			greenSliderRespray.onValueChanged.AddListener(delegate {OnValueChangedRGB();});
			blueSliderRespray.onValueChanged.AddListener(delegate {OnValueChangedRGB();});
		}

		/// <summary>
		/// RemoveAllListeners clears only listeners added at runtime, such as those from
		/// AddRGBListeners, not ones set up in the Inspector.
		/// </summary>
		void RemoveRGBListeners()
		{
			redSliderRespray.onValueChanged.RemoveAllListeners();
			greenSliderRespray.onValueChanged.RemoveAllListeners();
			blueSliderRespray.onValueChanged.RemoveAllListeners();
		}

		void GetSliderValuesFromBike()
		{
			redSliderRespray.value = currentBike.Info.mainColorMat.color.r;
			redAmtText.text = (int)(redSliderRespray.value * 100) + "%";
			
			greenSliderRespray.value = currentBike.Info.mainColorMat.color.g;
			greenAmtText.text = (int)(greenSliderRespray.value * 100) + "%";
			
			blueSliderRespray.value = currentBike.Info.mainColorMat.color.b;
			blueAmtText.text = (int)(blueSliderRespray.value * 100) + "%";
		}

		public void RandomizeColor()
		{
			StartCoroutine(StartRandomizationOfColor());
		}

		/// <summary>
		/// Update polls the flag, and the randomize button it disables keeps the UI from starting
		/// an overlapping run.
		/// </summary>
		IEnumerator StartRandomizationOfColor()
		{
			randomizationStart = true;
			yield return new WaitForSeconds(0.5f);
			randomizationStart = false;
		}

		/// <summary>
		/// Takes an HTML color string; setting each slider fires its listener, so the material and
		/// texts follow. For "#FF8000": r = 1, g = 128/255 ≈ 0.50, b = 0, shown as 100%, 50% and
		/// 0%.
		/// </summary>
		public void SetColor(string col)
		{
			Color c;
			ColorUtility.TryParseHtmlString(col, out c);
			redSliderRespray.value = c.r;
			greenSliderRespray.value = c.g;
			blueSliderRespray.value = c.b;
		}
//*************************************************************************************************

		void FillConfigDetailsForCurrentBike()
		{
			//Fill the Images
			engineLevel.fillAmount = (float)theGMB.currentBikeConfig.currentEngineLevel / 3.0f;
			// Levels run from 0 to 3, so each bar fills to level / 3: level 2 gives a bar about
			// two thirds full, matching the cap of 3 in the upgrade methods.
			brakesLevel.fillAmount = (float)theGMB.currentBikeConfig.currentBrakesLevel / 3.0f;
			handlingLevel.fillAmount = (float)theGMB.currentBikeConfig.currentHandlingLevel / 3.0f;

			//Fill the Cost
			engineUGCostText.text = "$" + theGMB.currentBikeConfig.engineUpgradeCost.ToString();
			brakesUGCostText.text = "$" + theGMB.currentBikeConfig.brakesUpgradeCost.ToString();
			handlingUGCostText.text = "$" + theGMB.currentBikeConfig.handlingUpgradeCost.ToString();
		}

		public void UpgradeEngine()
		{
			// Checks run in order: level cap, then ownership of the bike, then funds. Only when
			// all pass is the level raised, the money deducted and saved, and the panel refreshed
			// to show the new level and cost.
			int cost = theGMB.currentBikeConfig.engineUpgradeCost;
			int money = PlayerPrefs.GetInt("PL_Money");
			if(theGMB.currentBikeConfig.currentEngineLevel < 3)
			{
				if(!theGMB.currentBikeLocked)
				{
					if(money >= cost)
					{
						theGMB.IncreaseEngineLevelByOne();
						
						money -= cost;
						PlayerPrefs.SetInt("PL_Money",money);

						FillConfigDetailsForCurrentBike();
					}
					else
					{
						// options is reset to 0 before the dialogue is created, as in the other
						// not-enough-money dialogues.
						Dialogue_Creator._dialogueInstance.options = 0;
						Dialogue_Creator._dialogueInstance.CreateDialogue("Can't Buy","Sorry, you don't have enough money to make the purchase!", "BuyCoins", "OK");
					}
				}
				else
				{
					Dialogue_Creator._dialogueInstance.CreateDialogue("Purchase First!", "Please Purchase the bike first, in order to purchase upgrades! ", "OK", "OK", true);
				}
			}
			else
			{
				Dialogue_Creator._dialogueInstance.CreateDialogue("Limit Reached!", "Sorry , Engine have already been upgraded to its max limit.", "OK", "OK", true);
			}
		}

		public void UpgradeBrakes()
		{
			// Same sequence as UpgradeEngine, applied to the brakes level and cost.
			int cost = theGMB.currentBikeConfig.brakesUpgradeCost;
			int money = PlayerPrefs.GetInt("PL_Money");
			if(theGMB.currentBikeConfig.currentBrakesLevel < 3)
			{
				if(!theGMB.currentBikeLocked)
				{
					if(money >= cost)
					{
						theGMB.IncreaseBrakesLevelByOne();
						
						money -= cost;
						PlayerPrefs.SetInt("PL_Money",money);
						
						FillConfigDetailsForCurrentBike();
					}
					else
					{
						Dialogue_Creator._dialogueInstance.options = 0;
						Dialogue_Creator._dialogueInstance.CreateDialogue("Can't Buy","Sorry, you don't have enough money to make the purchase!", "BuyCoins", "OK");
					}
				}
				else
				{
					Dialogue_Creator._dialogueInstance.CreateDialogue("Purchase First!", "Please Purchase the bike first, in order to purchase upgrades! ", "OK", "OK", true);
				}
			}
			else
			{
				Dialogue_Creator._dialogueInstance.CreateDialogue("Limit Reached!", "Sorry , Brakes have already been upgraded to its max limit.", "OK", "OK", true);
			}
		}

		public void UpgradeHandling()
		{
			// Same sequence as UpgradeEngine, applied to handling.
			int cost = theGMB.currentBikeConfig.handlingUpgradeCost;
			int money = PlayerPrefs.GetInt("PL_Money");
			if(theGMB.currentBikeConfig.currentHandlingLevel < 3)
			{
				if(!theGMB.currentBikeLocked)
				{
					if(money >= cost)
					{
						theGMB.IncreaseHandlingLevelByOne();
						
						money -= cost;
						PlayerPrefs.SetInt("PL_Money",money);
						
						FillConfigDetailsForCurrentBike();
					}
					else
					{
						Dialogue_Creator._dialogueInstance.options = 0;
						Dialogue_Creator._dialogueInstance.CreateDialogue("Can't Buy","Sorry, you don't have enough money to make the purchase!", "BuyCoins", "OK");
					}
				}
				else
				{
					Dialogue_Creator._dialogueInstance.CreateDialogue("Purchase First!", "Please Purchase the bike first, in order to purchase upgrades! ", "OK", "OK", true);
				}
			}
			else
			{
				Dialogue_Creator._dialogueInstance.CreateDialogue("Limit Reached!", "Sorry , Handling has already been upgraded to its max limit.", "OK", "OK", true);
			}
		}


		public void PurhaseBike()
		{
			// Only checks funds; the deduction and the unlock happen in ConfirmPurhaseBike.
			int cost = theGMB.currentBikePurchaseCost;
			int money = PlayerPrefs.GetInt("PL_Money");

			if(money >= cost)
			{
				ConfirmPurhaseBike();
			}
			else
			{
				Dialogue_Creator._dialogueInstance.options = 0;
				Dialogue_Creator._dialogueInstance.CreateMoneyDialogue("Can't Buy","Sorry, you don't have enough money to make the purchase!");
			}
		}

		public void ConfirmPurhaseBike()
		{
			// Cost and balance are read again here rather than passed in from PurhaseBike.
			int cost = theGMB.currentBikePurchaseCost;
			int money = PlayerPrefs.GetInt("PL_Money");

			money -= cost;
			PlayerPrefs.SetInt("PL_Money",money);

			theGMB.PurchaseCurrentBike();
			// Hidden at once; Update then keeps it in step with theGMB.currentBikeLocked.
			bikePurchaseBTN.SetActive(false);
		}
	}
}
