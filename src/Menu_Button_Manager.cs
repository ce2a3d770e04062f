/*
 * Runs the main menu scene: Start hides every overlay, loads saved level progress, graphics,
 * volumes and rider skin from PlayerPrefs, and grants a one-time 200 money bonus. A currentState
 * value moves forward through MainMenu, Garage_Bikes, Rider_Selection and Levels as the Show*
 * methods and StartAnimMenuClosing are called, and Back unwinds it one step at a time; Escape also
 * triggers Back. Update eases the camera yaw toward RidersY or origY depending on that state, and
 * keeps the rider buy button in step with saved unlocks. Money is kept in the PL_Money key, which
 * the buying and bonus methods read and write directly.
 */
using System;
using UnityEngine;
using DG.Tweening;
using FENLANO;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

using UnityEngine.Advertisements; 

public class Menu_Button_Manager : MonoBehaviour 
{
    /// <summary>
    /// Screens tracked by currentState; Back chooses its step from this value.
    /// </summary>
    public enum states
    {
        MainMenu,
        Garage_Bikes,
        Rider_Selection,
        Levels,
        Levels2
    }

    [Header("UI_Elements")]
    public GameObject mainmenuUIObj;
    public GameObject levelPromptScreen;
    public GameObject settingsScreen;
    public GameObject garageUI;
    public GameObject riderSelectionUI;
    public GameObject IAP_UI;
    public GameObject PP_UI;
    public GameObject exitScreenUI;

    public GameObject statsWindow;
    public GameObject combosWindow;
    public GameObject bonusWindow;

    public Image levelprogImage;
    public Text levelnotxt;

    [Tooltip("GraphicsSettings")]
    public bool highGraphics;       //graphics on or off high==on, low==off
    /// <summary>
    /// PlayerPrefs key for the graphics choice: 0 means high and 1 means low, as written by Start
    /// and SetGraphicsQuality.
    /// </summary>
    public string grahicsPP;
    public Text graphicLevelTxt;
    public ILDS theIDLS;

    public Animator startMenuAnimator;

    public Animator pp_Screen_Anime;
    public Text pp_VersionText;

    //scene names
    public string impossibleScene;
    public string challengeScene;
    public string racingScene;

    public string moreGamesURL;
    public string ppURL;

    public states currentState;

    public Slider soundSlider;
    public Slider musicSlider;

    [Header("Camera shift in Rider Selection")]
    public float origY;
    public float RidersY;
    public Camera mainCam;

    //Rider Selection elements
    public Material RiderMat;
    public Texture[] riderDresses;
    /// <summary>
    /// Index into both riderDresses and riderCosts; the skin methods wrap it, and ShowLevelPrompt
    /// saves it under RI_Las.
    /// </summary>
    public int dressIndex;

    public GameObject buyBTN;
    public Text riderCostText;
    /// <summary>
    /// Price per rider index; Update and the buy methods read entries 1 to 4, so the array needs at
    /// least five entries.
    /// </summary>
    public int[] riderCosts;

    [Header("Stats Window Texts")]
    public Text gamesPlayedTxt;
    public Text gamesWonTxt;
    public Text crashesTxt;
    public Text winPercText;

    [Header("Bonus URLs")]
    public string fbURL;

    [Header("Bonus URLs")]
    public string ytURL;

    public string[] gameURLs;
    public Sprite[] gameIcons;

    public string exitAdURL;
    public Image exitIMG;
    public Image gameImageIcon;

    //In-App Purchase Manager
    public FENLANO.In_App_Purchase_Manager iapObj;

    //Unity Ads Manager
    public Unity_Ads_Manager unityadsObj;

    public AudioSource musicObj;

    // Use this for initialization
    void Start ()
    {
        iapObj = FindObjectOfType<FENLANO.In_App_Purchase_Manager>();

        // Every overlay starts hidden, so only the main menu UI is visible when the scene opens.
        levelPromptScreen.SetActive(false);
        settingsScreen.SetActive(false);
        garageUI.SetActive(false); 
        riderSelectionUI.SetActive(false);
        IAP_UI.SetActive(false);
        PP_UI.SetActive(false);
        exitScreenUI.SetActive(false);
        statsWindow.SetActive(false);
        combosWindow.SetActive(false);
        bonusWindow.SetActive(false);

        // Time.timeScale carries over between scene loads, so it is reset to 1 here in case a
        // previous scene left it at another value.
        Time.timeScale = 1;

        currentState = states.MainMenu;

        //Level number load
        if (PlayerPrefs.GetInt("LE_Im") < 9)
        {
            levelnotxt.text = "0" + (PlayerPrefs.GetInt("LE_Im") + 1);
        }
        else
        {
            levelnotxt.text = String.Empty + (PlayerPrefs.GetInt("LE_Im") + 1);
        }

        if (PlayerPrefs.GetInt("LE_Im") > 0)
        {
            // The fill works out to (stored + 1) / 20. For example, stored 4 gives 20 / 5 = 4, and
            // 1 / 4 = 0.25. When the stored value is 0, the fill keeps whatever value the Image
            // already has.
            float mulFloat = 20f / (PlayerPrefs.GetInt("LE_Im") + 1);
            levelprogImage.fillAmount = 1 / mulFloat;
        }

        //Player Bonus 
        if (PlayerPrefs.GetInt("First_Bonus") == 0)
        {
            int moneyVal = PlayerPrefs.GetInt("PL_Money");
            moneyVal = moneyVal + 200;
            PlayerPrefs.SetInt("PL_Money", moneyVal);
            PlayerPrefs.SetInt("First_Bonus", 1);
        }

        theIDLS = FindObjectOfType<ILDS>();
        theIDLS.shownSplashOnce = true;
        // Any stored value of 1 or more means low graphics; a missing key reads as 0 and gives
        // high.
        if (PlayerPrefs.GetInt(grahicsPP) >= 1)
        {
            highGraphics = false;
        }
        else
        {
            highGraphics = true;
        }


        // This has to run after theIDLS is found, because the flag is read from it; it skips
        // straight to the garage and sets currentState to Garage_Bikes.
        if (theIDLS.openInGarage == true)
        {
            StartAnimMenuClosing();
        }
        // Both branches use quality level 0 and differ only in the setting passed to theIDLS, the
        // shadow mode and the label. Writing the choice back normalises it, so a stored 2 becomes
        // 1.
        if (highGraphics == true)
        {
            graphicLevelTxt.text = "HIGH";
            QualitySettings.SetQualityLevel(0);
            theIDLS.ApplyGraphicSettings(0);
            PlayerPrefs.SetInt(grahicsPP, 0);
            QualitySettings.shadows = ShadowQuality.HardOnly;
        }
        else
        {
            graphicLevelTxt.text = "LOW";
            QualitySettings.SetQualityLevel(0);
            theIDLS.ApplyGraphicSettings(1);
            PlayerPrefs.SetInt(grahicsPP, 1);
            QualitySettings.shadows = ShadowQuality.Disable;
        }

        //Settings Load
        var soundSavedValue = PlayerPrefs.GetFloat("GP_Vol");
        // The key stores 1 minus the volume, so a missing key (0) loads as full volume 1.
        soundSlider.value = 1 - soundSavedValue;
        AudioListener.volume = 1 - soundSavedValue;

        // The listener is added only after the slider value is set, so loading does not call
        // OnSoundChanged and rewrite the key.
        soundSlider.onValueChanged.AddListener(delegate { OnSoundChanged(soundSlider.value); });

        var musicSavedValue = PlayerPrefs.GetFloat("MU_Vol");
        musicSlider.value = 1 - musicSavedValue;

        musicSlider.onValueChanged.AddListener(delegate { OnMusicChanged(musicSlider.value); });

        // Music volume comes from the slider that was just loaded, using the same inverted storage
        // as sound.
        musicObj.volume = musicSlider.value;

        //rider Selection load
        var riderIndex = PlayerPrefs.GetInt("RI_Las");
        dressIndex = riderIndex;
        // The saved index must be within riderDresses, otherwise this indexing throws.
        RiderMat.mainTexture = riderDresses[dressIndex];

        // The button stays hidden until Update, in rider selection, decides whether the current
        // rider is locked.
        buyBTN.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerPrefs.DeleteAll();
        }

        if (currentState == states.Rider_Selection)
        {
            // LerpAngle with deltaTime * 10 closes roughly a sixth of the remaining yaw gap per
            // frame at 60 fps, and takes the short way across 0/360.
            mainCam.transform.localEulerAngles = new Vector3(mainCam.transform.localEulerAngles.x, Mathf.LerpAngle(mainCam.transform.localEulerAngles.y, RidersY, Time.deltaTime * 10), mainCam.transform.localEulerAngles.z);

            // Index 0 never shows the buy button. Indices 1 to 4 show it until their RI_n key is
            // 1, and any higher index leaves the button as it was.
            if (dressIndex == 0)
            {
                buyBTN.SetActive(false);
            }
            if (dressIndex == 1)
            {
                if (PlayerPrefs.GetInt("RI_1") == 1)
                {
                    buyBTN.SetActive(false);
                }
                else
                {
                    buyBTN.SetActive(true);
                }

                // The price label is refreshed every frame for indices 1 to 4 only.
                riderCostText.text = riderCosts[dressIndex].ToString();
            }
            else if (dressIndex == 2)
            {
                if (PlayerPrefs.GetInt("RI_2") == 1)
                {
                    buyBTN.SetActive(false);
                }
                else
                {
                    buyBTN.SetActive(true);
                }
                riderCostText.text = riderCosts[dressIndex].ToString();
            }
            else if (dressIndex == 3)
            {
                if (PlayerPrefs.GetInt("RI_3") == 1)
                {
                    buyBTN.SetActive(false);
                }
                else
                {
                    buyBTN.SetActive(true);
                }

                 riderCostText.text = riderCosts[dressIndex].ToString();
            }
            else if (dressIndex == 4)
            {
                if (PlayerPrefs.GetInt("RI_4") == 1)
                {
                    buyBTN.SetActive(false);
                }
                else
                {
                    buyBTN.SetActive(true);
                }
                riderCostText.text = riderCosts[dressIndex].ToString();
            }
        }

        if (currentState == states.Garage_Bikes)
        {
            mainCam.transform.localEulerAngles = new Vector3(mainCam.transform.localEulerAngles.x, Mathf.LerpAngle(mainCam.transform.localEulerAngles.y, origY, Time.deltaTime * 10), mainCam.transform.localEulerAngles.z);
        }
    }

    #region Main Menu Buttons
    public void StartAnimMenuOpening()
    {
        startMenuAnimator.Play("main_Menu_Start");
    }

    /// <summary>
    /// Moves from the main menu to the garage: shows an ad, plays the closing animation, starts
    /// bike rotation on the sibling Garage_Manager_Bikes component, and sets Garage_Bikes.
    /// </summary>
    public void StartAnimMenuClosing()
    {
        //chart_Ads instance
        chart_Ads.chart_AdsInstance.ShowAds();


        startMenuAnimator.Play("main_Menu_End");

        GetComponent<Garage_Manager.Garage_Manager_Bikes>().startRot = true;
        garageUI.SetActive(true);
        mainmenuUIObj.SetActive(false);
        currentState = states.Garage_Bikes;
    }

    /// <summary>
    /// Swaps between the garage and rider panels with one flag, and stops bike rotation while
    /// riders are shown.
    /// </summary>
    public void ShowRiderSelection(bool flag)
    {
        garageUI.SetActive(!flag);
        riderSelectionUI.SetActive(flag);
        GetComponent<Garage_Manager.Garage_Manager_Bikes>().startRot = !flag;

        if (flag == true)
        {
            currentState = states.Rider_Selection;

            //saving chosen bike
            var indexBike = GetComponent<Garage_Manager.Garage_Manager_Bikes>().currentBikeIndex;
            theIDLS.settings.bikeIndex = indexBike;
            PlayerPrefs.SetInt("BI_Las", indexBike);
        }
        else
        {
            currentState = states.Garage_Bikes;
        }
    }

    public void ShowLevelPrompt(bool flag)
    {
        // The pitch is set to -90 on both opening and closing; Back from Levels then overrides it
        // with 14.5.
        Transform camTransform = UnityEngine.Camera.main.transform;
        camTransform.localEulerAngles = new Vector3(-90.0f, camTransform.localEulerAngles.y, camTransform.localEulerAngles.z);

        levelPromptScreen.SetActive(flag);
        if (flag == true)
        {
            // The current dressIndex is saved under RI_Las here, so the rider being viewed when
            // the prompt opens is the one kept, whether or not it was bought.
            currentState = states.Levels;

            //Save chosen rider
            PlayerPrefs.SetInt("RI_Las", dressIndex);
        }
        else
        {
            currentState = states.Rider_Selection;
        }
    }

    public void ShowSettings(bool flag)
    {
        settingsScreen.SetActive(flag);
    }

    public void ShowIAP(bool flag)
    {
        IAP_UI.SetActive(flag);
    }

    public void ShowPP(bool flag)
    {
        // Closing only plays the Right_Float animation and leaves PP_UI active.
        if (flag == true)
        {
            PP_UI.SetActive(true);
            pp_Screen_Anime.Play("Left_Float");

            pp_VersionText.text = "v" + Application.version;
        }
        else
        {
            pp_Screen_Anime.Play("Right_Float");
        }
    }

    public void Open_PP_URL()
    {
        Application.OpenURL(ppURL);
    }

    public void LoadImpossible()
    {
        SceneManager.LoadScene(impossibleScene);
    }

    public void LoadChallenge()
    {
        SceneManager.LoadScene(challengeScene);
    }

    public void LoadRacing()
    {
        SceneManager.LoadScene(racingScene);
    }

    public void ChangeGraphics()
    {
        SetGraphicsQuality();
    }

    /// <summary>
    /// Each call flips highGraphics and applies the same branches as Start, so two calls return to
    /// the original setting.
    /// </summary>
    public void SetGraphicsQuality()
    {
        highGraphics = !highGraphics;

        //toggle graphics
        if (highGraphics == true)
        {
            graphicLevelTxt.text = "HIGH";
            QualitySettings.SetQualityLevel(0);
            theIDLS.ApplyGraphicSettings(0);
            PlayerPrefs.SetInt(grahicsPP, 0);
            QualitySettings.shadows = ShadowQuality.HardOnly;
        }
        else
        {
            graphicLevelTxt.text = "LOW";
            QualitySettings.SetQualityLevel(0);
            theIDLS.ApplyGraphicSettings(1);
            PlayerPrefs.SetInt(grahicsPP, 1);
            QualitySettings.shadows = ShadowQuality.Disable;
        }
    }

    public void MoreGames()
    {
        Application.OpenURL(moreGamesURL);   
    }

    /// <summary>
    /// Calls the interstitial before showing the exit confirmation; ConfirmExit and CancelExit act
    /// on this screen.
    /// </summary>
    public void Exit()
    {
        //interstitialscript
        ShowInterstitialScript.instance.ShowInterstitialButtonClicked();

        exitScreenUI.SetActive(true);
    }

    public void ConfirmExit()
    {
        Application.Quit();
    }

    public void CancelExit()
    {
        exitScreenUI.SetActive(false);
    }

    /// <summary>
    /// Opens exitAdURL and closes the exit screen without quitting.
    /// </summary>
    public void OfflineAD()
    {
        Application.OpenURL(exitAdURL);
        exitScreenUI.SetActive(false);
    }

    /// <summary>
    /// Undoes one step of currentState. From MainMenu it opens the exit screen instead of changing
    /// state.
    /// </summary>
    public void Back()
    {
        switch(currentState)
        {
            case states.MainMenu:
                Exit();
                break;
            case states.Garage_Bikes:
                GetComponent<Garage_Manager.Garage_Manager_Bikes>().startRot = false;
                garageUI.SetActive(false);
                mainmenuUIObj.SetActive(true);
                currentState = states.MainMenu;
                StartAnimMenuOpening();
                break;
            case states.Rider_Selection:
                ShowRiderSelection(false);
                break;
            case states.Levels:
                ShowLevelPrompt(false);
                // Runs after ShowLevelPrompt(false), which set the pitch to -90, so this value is
                // the one that stays.
                Transform camTransform = UnityEngine.Camera.main.transform;
                camTransform.localEulerAngles = new Vector3(14.5f, camTransform.localEulerAngles.y, camTransform.localEulerAngles.z);
                break;
            case states.Levels2:
                //chart_Ads instance
                chart_Ads.chart_AdsInstance.ShowAds();

                GetComponent<Level_Manager>().ShowLevels(false);
                ShowRiderSelection(false);
                break;

             default:
                break;
        }
    }
    #endregion 

    private void OnSoundChanged(float f)
    {
        // Example: slider 0.3 sets the listener to 0.3 and stores 0.7, matching the inversion
        // Start reads back.
        AudioListener.volume = f;
        PlayerPrefs.SetFloat("GP_Vol", 1 - f);
    }

    private void OnMusicChanged(float f)
    {
        musicObj.volume = f;
        PlayerPrefs.SetFloat("MU_Vol", 1 - f);
    }

    #region Rider Selection
    public void NextRiderSkin()
    {
        // Wraps around riderDresses: with five skins, 4 goes to 0 here and 0 goes to 4 in
        // PrevRiderSkin.
        dressIndex++;
        if (dressIndex > riderDresses.Length - 1)
        {
            dressIndex = 0;
        }
        RiderMat.mainTexture = riderDresses[dressIndex];
    }

    public void PrevRiderSkin()
    {
        dressIndex--;
        if (dressIndex < 0)
        {
            dressIndex = riderDresses.Length - 1;
        }
        RiderMat.mainTexture = riderDresses[dressIndex];
    }

    public void BuyRider()
    {
        // Funds are checked before ConfirmBuyRider is called; when money is short, a money
        // dialogue with options 0 is shown instead.
        int currentMoney = PlayerPrefs.GetInt("PL_Money");
        int costMoney = riderCosts[dressIndex];

        if (currentMoney >= costMoney)
        {
            ConfirmBuyRider();
        }
        else
        {
            Dialogue_Creator._dialogueInstance.options = 0;
            Dialogue_Creator._dialogueInstance.CreateMoneyDialogue("Can't Buy", "Sorry, you don't have enough money to make the purchase!");
        }
    }

    public void ConfirmBuyRider()
    {
        int currentMoney = PlayerPrefs.GetInt("PL_Money");
        int costMoney = riderCosts[dressIndex];

        // Deducts the price of the current rider and saves the new balance.
        currentMoney -= costMoney;
        PlayerPrefs.SetInt("PL_Money", currentMoney);

        // Only indices 1 to 4 have unlock keys, and these are the keys Update checks to hide the
        // button.
        buyBTN.SetActive(false);

        //saves rider unlock
        if (dressIndex == 1)
        {
            PlayerPrefs.SetInt("RI_1", 1);
        }
        else if (dressIndex == 2)
        {
            PlayerPrefs.SetInt("RI_2", 1);
        }
        else if (dressIndex == 3)
        {
            PlayerPrefs.SetInt("RI_3", 1);
        }
        else if (dressIndex == 4)
        {
            PlayerPrefs.SetInt("RI_4", 1);
        }
    }
    #endregion

    public void ShowStats(bool flag)
    {
        statsWindow.SetActive(flag);

        if (flag == true)
        {
            var gamesPlayed = PlayerPrefs.GetInt("STAT_Rac");
            var gamesWon = PlayerPrefs.GetInt("STAT_Won");

            //Stats text
            gamesPlayedTxt.text = gamesPlayed.ToString();
            gamesWonTxt.text = gamesWon.ToString();

            // Example: 3 wins out of 8 games shows "37.50%"; with 0 games "-" is shown, so there
            // is no division by zero.
            if (gamesPlayed != 0)
            {
                winPercText.text = ((float)gamesWon / (float)gamesPlayed * 100f).ToString("F2") + "%";
            }
            else
            {
                winPercText.text = "-";
            }

            crashesTxt.text = PlayerPrefs.GetInt("STAT_Cra").ToString();
        }
    }

    public void ShowCombosWindow(bool flag)
    {
        combosWindow.SetActive(flag);
    }

    public void ShowBonusScreen(bool flag)
    {
        bonusWindow.SetActive(flag);

        if (flag == true)
        {
            // URL_Games selects the icon, so gameIcons needs an entry for every index that
            // OpenGameURL can store.
            var gameURL_Index = PlayerPrefs.GetInt("URL_Games");
            gameImageIcon.sprite = gameIcons[gameURL_Index];
        }
    }

    public void OpenFBURL()
    {
        // Each call adds 1000 before opening the page.
        int currentMoney = PlayerPrefs.GetInt("PL_Money");
        currentMoney += 1000;
        PlayerPrefs.SetInt("PL_Money", currentMoney);

        Application.OpenURL(fbURL);
    }

    public void OpenYTURL()
    {
        int currentMoney = PlayerPrefs.GetInt("PL_Money");
        currentMoney += 1000;
        PlayerPrefs.SetInt("PL_Money", currentMoney);

        Application.OpenURL(ytURL);
    }

    //Executed when he opens the game
    public void OpenGameURL()
    {
        // The same URL_Games index picks the icon in ShowBonusScreen and the URL here.
        var currentGameIndex = PlayerPrefs.GetInt("URL_Games");

        int currentMoney = PlayerPrefs.GetInt("PL_Money");
        currentMoney += 5000;
        PlayerPrefs.SetInt("PL_Money", currentMoney);

        ShowBonusScreen(false);

        // Advances the stored index until the last entry. With three URLs, index 0 opens URL 0 and
        // stores 1; index 2 opens URL 2 and stays at 2. The 5000 bonus is added every time.
        if (currentGameIndex < gameURLs.Length - 1)
        {
            var indexVal = currentGameIndex + 1;
            PlayerPrefs.SetInt("URL_Games", indexVal);
            Application.OpenURL(gameURLs[currentGameIndex]); 
        }
        else
        {
            Application.OpenURL(gameURLs[currentGameIndex]); 
        } 
    }

    public void ResetAllData()
    {
        // Clears every saved key, including money, unlocks and settings; pressing R in Update does
        // the same.
        PlayerPrefs.DeleteAll();
    } 
}
