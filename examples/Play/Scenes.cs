/*
 * Builds each scene in code: Register maps scene names to builder methods, and each builder
 * creates objects through the Make helpers, adds components and assigns their fields directly
 * where a Unity scene would hold serialized references. Menu builds the persistent services, the
 * ad, purchase and push objects, and the menu, garage and level UI. Race builds the shared race
 * setup for a given mode, level count and level time: it calls Level once per level and, in Race
 * mode only, AI for the opponents. Selection builds the bike selection scene. The push URL fields
 * must be set before Menu runs, because their values are copied at build time.
 */
using System;
using Garage_Manager;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;

/// <summary>
/// The game's scenes, built in code from the project's own components as the Unity scenes hold
/// them: the menu as build index 0, then the race scenes under the names that the menu loads, and
/// a bike selection scene that only Play's `load` opens. Art is left out; each window is a child
/// of a Canvas.
/// </summary>
public static class Scenes
{
    // Where Google_Push registers the device; the host points them at the push stand-in.
    public static string pushUserDataURL = "";
    public static string pushFcmURL = "";

    /// <summary>
    /// The three race scene names must equal the strings Menu assigns to impossibleScene,
    /// challengeScene and racingScene. Each race scene differs only in mode, level count and level
    /// time; Impossible, for example, gets 20 levels with a time of 120.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("Impossible", () => Race(Race_Manager.gameMode.Impossible, 20, 120));
        Host.RegisterScene("Challenge", () => Race(Race_Manager.gameMode.Challenge, 10, 90));
        Host.RegisterScene("Racing", () => Race(Race_Manager.gameMode.Race, 10, 150));
        Host.RegisterScene("Selection", Selection);
    }

    /// <summary>
    /// The tag is set before parenting. SetParent with false keeps the new object's local values,
    /// so a child starts at its parent's origin, and a null parent leaves it at the root. An object
    /// made with active false starts switched off.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The position is local to the parent, which is the same as world space when the parent is
    /// null.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 position, string tag = "Untagged")
    {
        GameObject go = Make(name, parent, true, tag);
        go.transform.localPosition = position;
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Image>();
    }

    static Slider Slide(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Slider>();
    }

    /// <summary>
    /// Every zone is a trigger collider plus a T. T is Collider for bare tagged zones such as
    /// Finish and DeadZone.
    /// </summary>
    static T Zone<T>(string name, Transform parent, Vector3 position, string tag = "Untagged") where T : Component, new()
    {
        GameObject go = Make(name, parent, position, tag);
        go.AddComponent<Collider>().isTrigger = true;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// make is called for indices 0 to count - 1 in order, so the objects it creates appear in
    /// index order; a count of 0 gives an empty array.
    /// </summary>
    static T[] Many<T>(int count, Func<int, T> make)
    {
        T[] all = new T[count];
        for (int i = 0; i < count; i++) all[i] = make(i);
        return all;
    }

    static void Menu()
    {
        // Kept across scenes: a copy from an earlier load of the menu destroys itself.
        Make("ILDS").AddComponent<ILDS>().settings = new ILDS.gameSettings();
        Make("ChartBoost").AddComponent<chart_Ads>();
        Make("Interstitial").AddComponent<ShowInterstitialScript>();

        Transform canvas = Make("Canvas").transform;
        Camera cam = Make("Main Camera", null, true, "MainCamera").AddComponent<Camera>();
        // The menu camera is pitched 14.5 degrees about x.
        cam.transform.localEulerAngles = new Vector3(14.5f, 0, 0);

        LT_Manager lt = Make("LT_Manager").AddComponent<LT_Manager>();
        lt.snapShotName = "Menu";
        lt.qualityText = Label("Quality", canvas);

        // The consent prompt starts inactive and is shared by the AdMob and IronSource objects.
        GameObject consent = Make("Consent", canvas, false);
        adMobManager admob = Make("AdMob").AddComponent<adMobManager>();
        admob.concentPromptObj = consent;
        admob.interAndroidIDPlay = "interstitial-play";
        admob.interAndroidIDGameFinish = "interstitial-finish";
        admob.interAndroidIDGameExit = "interstitial-exit";

        // All four menu managers sit on one object, so a click on Menu must use COMPONENT.METHOD
        // when their method names collide.
        GameObject menu = Make("Menu");
        Menu_Button_Manager mbm = menu.AddComponent<Menu_Button_Manager>();
        Level_Manager lm = menu.AddComponent<Level_Manager>();
        Garage_Manager_Bikes gmb = menu.AddComponent<Garage_Manager_Bikes>();
        Garage_Manager_Button gbtn = menu.AddComponent<Garage_Manager_Button>();

        GameObject iapUI = Make("IAP", canvas);
        // The same purchase manager instance is handed to IronSource here and to the level manager
        // below.
        FENLANO.In_App_Purchase_Manager iap = Make("IAP_Manager").AddComponent<FENLANO.In_App_Purchase_Manager>();
        MyAppStart ironSource = Make("IronSource").AddComponent<MyAppStart>();
        ironSource.concentPromptObj = consent;
        ironSource.theIAPManager = iap;

        Dialogue_Creator dialogue = Make("Dialogue").AddComponent<Dialogue_Creator>();
        // The dialogue's texts and second button are children of its window, so they show only
        // while the window is active.
        dialogue.dialogueWindow = Make("DialogueBox", canvas);
        dialogue.titleText = Label("DialogueTitle", dialogue.dialogueWindow.transform);
        dialogue.messageText = Label("DialogueMessage", dialogue.dialogueWindow.transform);
        dialogue.firstButtonText = Label("FirstButton", dialogue.dialogueWindow.transform);
        dialogue.secondButton = Make("SecondButton", dialogue.dialogueWindow.transform);
        dialogue.secondButtonText = Label("SecondButtonText", dialogue.secondButton.transform);
        // The coin shop is the same IAP object that the menu manager receives as IAP_UI.
        dialogue.coinShopUI = iapUI;

        Google_Push push = Make("Push").AddComponent<Google_Push>();
        push.notificationContentText = Label("PushStatus", canvas);
        push.userTokenText = Label("PushToken", canvas);
        // The URLs are copied now, so changing Scenes' fields after the menu is built does not
        // reach this component.
        push.phpURLUserData = pushUserDataURL;
        push.phpURLFCM = pushFcmURL;

        Menu_Parralex parallax = Make("Parallax").AddComponent<Menu_Parralex>();
        // The three layers sit at z 30, 20 and 10 and get multipliers 0.5, 1 and 2; the UI layer
        // gets 0.2.
        parallax.lastLayer = Make("LastLayer", null, new Vector3(0, 0, 30)).transform;
        parallax.midLayer = Make("MidLayer", null, new Vector3(0, 0, 20)).transform;
        parallax.firstLayer = Make("FirstLayer", null, new Vector3(0, 0, 10)).transform;
        parallax.uiLayer = canvas;
        parallax.mainCamera = cam.transform;
        parallax.lastincreaseMultiplier = 0.5f;
        parallax.middleincreaseMultiplier = 1;
        parallax.firstincreaseMultiplier = 2;
        parallax.uiIncreasedMultiplier = 0.2f;

        ParticleSystem fx = Make("LiveTuneFX").AddComponent<ParticleSystem>();
        // The sample's particle system is its own object.
        fx.gameObject.AddComponent<LiveTuneSample>().testParticleSystem = fx.gameObject;

        GameObject logo = Make("Logo");
        logo.AddComponent<AudioSource>();
        logo.AddComponent<logo_Audio>();

        // Main menu
        mbm.mainmenuUIObj = Make("MainMenu", canvas);
        mbm.startMenuAnimator = mbm.mainmenuUIObj.AddComponent<Animator>();
        mbm.levelnotxt = Label("LevelNo", mbm.mainmenuUIObj.transform);
        mbm.levelprogImage = Picture("LevelProgress", mbm.mainmenuUIObj.transform);
        // The level progress bar starts filled to 0.05.
        mbm.levelprogImage.fillAmount = 0.05f;
        mbm.levelPromptScreen = Make("LevelPrompt", canvas);
        mbm.settingsScreen = Make("Settings", canvas);
        mbm.soundSlider = Slide("SoundSlider", mbm.settingsScreen.transform);
        mbm.musicSlider = Slide("MusicSlider", mbm.settingsScreen.transform);
        mbm.graphicLevelTxt = Label("GraphicsLevel", mbm.settingsScreen.transform);
        mbm.grahicsPP = "GR_Low";
        mbm.IAP_UI = iapUI;
        mbm.PP_UI = Make("PrivacyPolicy", canvas);
        mbm.pp_Screen_Anime = mbm.PP_UI.AddComponent<Animator>();
        mbm.pp_VersionText = Label("Version", mbm.PP_UI.transform);
        mbm.exitScreenUI = Make("Exit", canvas);
        mbm.exitIMG = Picture("ExitAd", mbm.exitScreenUI.transform);
        mbm.statsWindow = Make("Stats", canvas);
        mbm.gamesPlayedTxt = Label("GamesPlayed", mbm.statsWindow.transform);
        mbm.gamesWonTxt = Label("GamesWon", mbm.statsWindow.transform);
        mbm.crashesTxt = Label("Crashes", mbm.statsWindow.transform);
        mbm.winPercText = Label("WinPercent", mbm.statsWindow.transform);
        mbm.combosWindow = Make("Combos", canvas);
        mbm.bonusWindow = Make("Bonus", canvas);
        mbm.gameImageIcon = Picture("GameIcon", mbm.bonusWindow.transform);
        // These must match the names in Register; LoadScene is given these exact strings.
        mbm.impossibleScene = "Impossible";
        mbm.challengeScene = "Challenge";
        mbm.racingScene = "Racing";
        mbm.moreGamesURL = "https://example.com/more-games";
        mbm.ppURL = "https://example.com/privacy-policy";
        mbm.fbURL = "https://example.com/facebook";
        mbm.ytURL = "https://example.com/youtube";
        mbm.exitAdURL = "https://example.com/exit-game";
        // Three games, numbered from 1, with URLs paired by index with gameIcons.
        mbm.gameURLs = Many(3, i => "https://example.com/game-" + (i + 1));
        mbm.gameIcons = Many(3, i => new Sprite { name = "GameIcon_" + (i + 1) });
        mbm.origY = 0;
        mbm.RidersY = 90;
        mbm.mainCam = cam;
        mbm.RiderMat = new Material { name = "Rider" };
        // Five dresses are paired by index with five costs; the first costs 0.
        mbm.riderDresses = Many(5, i => new Texture { name = "Dress_" + i });
        mbm.riderCosts = new[] { 0, 1000, 2000, 3000, 5000 };
        mbm.riderSelectionUI = Make("RiderSelection", canvas);
        mbm.buyBTN = Make("BuyRider", mbm.riderSelectionUI.transform);
        mbm.riderCostText = Label("RiderCost", mbm.buyBTN.transform);
        mbm.unityadsObj = Make("UnityAds").AddComponent<Unity_Ads_Manager>();
        mbm.musicObj = Make("Music").AddComponent<AudioSource>();

        // Garage
        mbm.garageUI = Make("Garage", canvas);
        Transform garage = mbm.garageUI.transform;
        // Four garage bikes, each with stats named after its object and a red material of its own.
        gmb.allBikes = Many(4, i => Make("GarageBike_" + i));
        foreach (GameObject bike in gmb.allBikes)
        {
            bike.AddComponent<Garage_Manager_BikeStats>().Info = new Garage_Manager_BikeStats.bikeStats { bikeName = bike.name, mainColorMat = new Material { name = bike.name, color = new Color(0.8f, 0.1f, 0.1f) } };
        }
        gbtn.bikeNameText = Label("BikeName", garage);
        gbtn.bikePurchaseBTN = Make("BuyBike", garage);
        gbtn.bikePurchaseText = Label("BikePrice", gbtn.bikePurchaseBTN.transform);
        gbtn.otherButtons = Make("GarageButtons", garage);
        gbtn.engineLevel = Picture("EngineLevel", gbtn.otherButtons.transform);
        gbtn.engineUGCostText = Label("EngineCost", gbtn.otherButtons.transform);
        gbtn.brakesLevel = Picture("BrakesLevel", gbtn.otherButtons.transform);
        gbtn.brakesUGCostText = Label("BrakesCost", gbtn.otherButtons.transform);
        gbtn.handlingLevel = Picture("HandlingLevel", gbtn.otherButtons.transform);
        gbtn.handlingUGCostText = Label("HandlingCost", gbtn.otherButtons.transform);
        gbtn.customizeButton = Make("Customize", garage).AddComponent<Button>();
        gbtn.resprayUI = Make("Respray", garage);
        gbtn.redSliderRespray = Slide("RedSlider", gbtn.resprayUI.transform);
        gbtn.greenSliderRespray = Slide("GreenSlider", gbtn.resprayUI.transform);
        gbtn.blueSliderRespray = Slide("BlueSlider", gbtn.resprayUI.transform);
        gbtn.redAmtText = Label("RedAmount", gbtn.resprayUI.transform);
        gbtn.greenAmtText = Label("GreenAmount", gbtn.resprayUI.transform);
        gbtn.blueAmtText = Label("BlueAmount", gbtn.resprayUI.transform);
        gbtn.randomizeBTN = Make("Randomize", gbtn.resprayUI.transform).AddComponent<Button>();

        // Level carousel
        lm.levelsScreen = Make("Levels", canvas);
        lm.headingText = Label("LevelsHeading", lm.levelsScreen.transform, "Select Level");
        lm.levelsBG = lm.levelsScreen.AddComponent<Image>();
        lm.contents = Make("LevelContents", lm.levelsScreen.transform).transform;
        // Loading and EarnFree start inactive, so they appear as windows only once something
        // enables them.
        lm.loadingObj = Make("Loading", canvas, false);
        lm.earnfreeObj = Make("EarnFree", canvas, false);
        lm.theIAPManager = iap;
        lm.StarFillImage = new Sprite { name = "StarFilled" };
        lm.StarUnFillImage = new Sprite { name = "StarEmpty" };
        // Button slots sit at x 0, 300 and 550 and mirror at -300 and -550; xMov is 150.
        lm.xMov = 150;
        lm.buttonA1_Xpos = 0;
        lm.buttonA2_Xpos = 300;
        lm.buttonA3_Xpos = 550;
        lm.buttonZ1_Xpos = -300;
        lm.buttonZ2_Xpos = -550;
        lm.primeColor = Color.white;
        lm.secColor = new Color(0.8f, 0.8f, 0.8f);
        lm.lastColor = new Color(0.6f, 0.6f, 0.6f);
        lm.normal = Color.white;
        lm.pressed = new Color(0.9f, 0.9f, 0.9f);
        // Twenty level buttons, each holding its own Button, Level_Info and Image, with child
        // labels and pictures named by level number.
        lm.allLevels = Many(20, i =>
        {
            GameObject button = Make("LevelButton_" + (i + 1), lm.contents);
            button.AddComponent<Button>();
            Level_Info info = button.AddComponent<Level_Info>();
            info.buttonImage = button.AddComponent<Image>();
            info.lvlHeading = Label("Heading_" + (i + 1), button.transform, "Level");
            // The "00" format gives two digits: i = 0 shows "01" and i = 19 shows "20".
            info.lvlNumber = Label("Number_" + (i + 1), button.transform, (i + 1).ToString("00"));
            info.lockIMG = Picture("Lock_" + (i + 1), button.transform);
            info.star1 = Picture("Star1_" + (i + 1), button.transform);
            info.star2 = Picture("Star2_" + (i + 1), button.transform);
            info.star3 = Picture("Star3_" + (i + 1), button.transform);
            return info;
        });
    }

    static void Race(Race_Manager.gameMode mode, int levelCount, float levelTime)
    {
        // The race scene has its own Canvas, which Show uses to find the windows.
        Transform canvas = Make("Canvas").transform;

        // Bike_Manager, Race_Manager and Graphics_Manger share the "Manager" object, so clicks on
        // it may need COMPONENT.METHOD.
        GameObject manager = Make("Manager");
        Bike_Manager bm = manager.AddComponent<Bike_Manager>();
        Race_Manager rm = manager.AddComponent<Race_Manager>();
        Graphics_Manger gm = manager.AddComponent<Graphics_Manger>();
        rm.currentMode = mode;
        rm.levelTime = levelTime;

        GameObject cam = Make("RaceCamera", null, true, "MainCamera");
        cam.AddComponent<Camera>();
        RCC_Camera rcc = cam.AddComponent<RCC_Camera>();
        Camera_SE camSE = cam.AddComponent<Camera_SE>();
        camSE.theBM = bm;
        // Four camera presets; the reverse preset turns 180 degrees and the finish preset 90
        // degrees about y.
        camSE.permanentValues = new Camera_SE.bcVars { distance = 8, height = 2.5f, Angle = 12, yAngle = 0 };
        camSE.slowValues = new Camera_SE.bcVars { distance = 5, height = 2, Angle = 8, yAngle = 0 };
        camSE.reverseValues = new Camera_SE.bcVars { distance = 6, height = 3, Angle = 15, yAngle = 180 };
        camSE.finishValues = new Camera_SE.bcVars { distance = 10, height = 4, Angle = 20, yAngle = 90 };
        // Both of the bike manager's camera fields hold the same RCC_Camera.
        bm.theBC = rcc;
        bm._cameraObj = rcc;
        rm.theCamSE = camSE;

        bm.pauseScreen = Make("Pause", canvas);
        bm.pauseScreenAnime = bm.pauseScreen.AddComponent<Animator>();
        bm.audioSlider = Slide("Volume", bm.pauseScreen.transform);

        rm.finishScreen = Make("Finish", canvas);
        rm.currentLevTxt = Label("LevelNumber", rm.finishScreen.transform);
        rm.nextLevelBTN = Make("NextLevel", rm.finishScreen.transform);
        rm.failScreen = Make("Fail", canvas);
        // The two fail titles are stored as objects so they can be shown or hidden separately
        // inside the Fail window.
        rm.levelfailedtitle = Label("LevelFailed", rm.failScreen.transform, "Level Failed").gameObject;
        rm.timeuptitle = Label("TimeUp", rm.failScreen.transform, "Time Up").gameObject;

        gm.highGraphicsObjs = new[] { Make("HighGraphics") };
        gm.lowGraphicsObjs = new[] { Make("LowGraphics") };
        gm.FPS_WarningWindow = Make("FPSWarning", canvas);
        Label("FPSMessage", gm.FPS_WarningWindow.transform, "Low frame rate: switch to low graphics?");

        GameObject controls = Make("Controls", canvas);
        // The left and right controls differ only in direction, -1 and 1; Brake sets direction -1
        // and Gas keeps the component's default.
        Make("LeftControl", controls.transform).AddComponent<Bike_Device_Controller>().direction = -1;
        Make("RightControl", controls.transform).AddComponent<Bike_Device_Controller>().direction = 1;
        Make("Gas", controls.transform).AddComponent<MobileButton>();
        Make("Brake", controls.transform).AddComponent<MobileButton>().direction = -1;

        Transform levelsRoot = Make("Levels").transform;
        // Levels are built before the bikes because each bike's Complete_Level gets this array.
        GameObject[] levels = Many(levelCount, i => Level(i, levelsRoot));

        // The place label exists only in Race mode, and only then do bikes get Bike_Ranking.
        Text place = mode == Race_Manager.gameMode.Race ? Label("Place", canvas) : null;
        bm.allBikes = Many(4, i =>
        {
            // Each bike, tagged Player, sits under its own root object "Bike_i_Root".
            GameObject bike = Make("Bike_" + i, Make("Bike_" + i + "_Root").transform, true, "Player");
            bike.AddComponent<Rigidbody>();
            bike.AddComponent<Collider>();
            RCC_CarControllerV3 car = bike.AddComponent<RCC_CarControllerV3>();
            // Top speeds rise by 20 per bike: 160, 180, 200 and 220.
            car.maxspeed = 160 + 20 * i;
            RCC_WheelCollider[] wheels = Many(4, w =>
            {
                // Wheels are named by index as FL, FR, RL and RR and assigned to the controller in
                // that same order.
                RCC_WheelCollider wheel = Make(new[] { "FL", "FR", "RL", "RR" }[w], bike.transform).AddComponent<RCC_WheelCollider>();
                wheel.wheelCollider = wheel.gameObject.AddComponent<WheelCollider>();
                // All wheels start on the ground; the ground command changes that.
                wheel.wheelCollider.isGrounded = true;
                return wheel;
            });
            car.FrontLeftWheelCollider = wheels[0];
            car.FrontRightWheelCollider = wheels[1];
            car.RearLeftWheelCollider = wheels[2];
            car.RearRightWheelCollider = wheels[3];
            Complete_Level cl = bike.AddComponent<Complete_Level>();
            cl.allLevels = levels;
            cl.theRM = rm;
            bike.AddComponent<Bike_Checkpoints>();
            Bike_Air_Controls air = bike.AddComponent<Bike_Air_Controls>();
            air.theBA = Make("Rider", bike.transform).AddComponent<BikeAnimation>();
            air.flightForce = 50;
            // The rear-view camera, looking back past the rider.
            RearLookAt rear = Make("RearCam", bike.transform, new Vector3(0, 1, -1)).AddComponent<RearLookAt>();
            rear.gameObject.AddComponent<Camera>();
            rear.target = air.theBA.transform;
            // The rear camera's position value is one unit down, and its target is the rider.
            rear.position = -Vector3.up;
            bike.AddComponent<In_Air_Controls>();
            bike.AddComponent<Checkpoint_Resetter>();
            if (place != null)
            {
                bike.AddComponent<Bike_Ranking>().placeTxt = place;
            }
            return bike;
        });

        if (mode == Race_Manager.gameMode.Race)
        {
            // Opponents are added only in the Racing scene.
            AI(levelsRoot);
        }
    }

    // One level of a race scene: the route from start to finish with each kind of obstacle on it.
    static GameObject Level(int index, Transform parent)
    {
        // Levels are numbered from 1 in their names and levelName.
        GameObject level = Make("Level_" + (index + 1), parent);
        Transform t = level.transform;
        Level_Stats stats = level.AddComponent<Level_Stats>();
        stats.levelName = "Level " + (index + 1);
        // The start and finish markers show in the editor's gizmo pass.
        stats.startPoint = Make("Start", t).AddComponent<GizmoObject>().transform;
        // The finish point at z 400 matches the Finish zone below.
        stats.finishPoint = Make("FinishPoint", t, new Vector3(0, 0, 400)).AddComponent<GizmoObject>().transform;
        stats.timeFor3Stars = 40;
        stats.timeFor2Stars = 70;
        // The reward grows by 50 per level: level 1 pays 100 and level 20 pays 1050.
        stats.levelCompletionReward = 100 + 50 * index;
        // Three camera points sit 10 units to the side and 5 up, at z 100, 200 and 300.
        stats.camPos_1 = Make("CamPos_1", t, new Vector3(10, 5, 100)).transform;
        stats.camPos_2 = Make("CamPos_2", t, new Vector3(10, 5, 200)).transform;
        stats.camPos_3 = Make("CamPos_3", t, new Vector3(10, 5, 300)).transform;

        // Along the route in z: falling stone 50, arrows 60, nitro 100, rolling stone 150,
        // landslide 180, checkpoint 200 with the dead zone 20 below it, hook 210, unhook 240,
        // volcano 250, window 300, mover 320, log 350, finish 400.
        Zone<Collider>("Finish", t, new Vector3(0, 0, 400), "Finish");
        Zone<Collider>("DeadZone", t, new Vector3(0, -20, 200), "DeadZone");
        Zone<Checkpoint>("Checkpoint", t, new Vector3(0, 0, 200), "Checkpoint").use = Checkpoint.uses.Checkpoint;
        stats.allNitros = new[] { Zone<Nitro_Script>("Nitro", t, new Vector3(0, 1, 100)).gameObject };

        Custom_Trigger falling = Zone<Custom_Trigger>("FallingStoneTrigger", t, new Vector3(0, 0, 50));
        falling.challengeNumber = 2;
        falling.fallingStone = Make("FallingStone", falling.transform, new Vector3(0, 15, 5)).AddComponent<Rigidbody>();
        // The stones are kinematic, so physics does not move them until that setting changes.
        falling.fallingStone.isKinematic = true;
        falling.rockSmoke = Make("RockSmoke", falling.transform).AddComponent<ParticleSystem>();

        Custom_Trigger rolling = Zone<Custom_Trigger>("RollingStoneTrigger", t, new Vector3(0, 0, 150));
        rolling.challengeNumber = 7;
        rolling.rollingS = Make("RollingStone", rolling.transform, new Vector3(8, 4, 10)).AddComponent<Rigidbody>();
        rolling.rollingS.isKinematic = true;

        Custom_Trigger volcano = Zone<Custom_Trigger>("VolcanoTrigger", t, new Vector3(0, 0, 250));
        volcano.challengeNumber = 9;
        volcano.VolcanoRock = Make("VolcanoRock", volcano.transform, new Vector3(0, 10, 20)).AddComponent<Volcano_Rock>();
        // The volcano rock starts inactive.
        volcano.VolcanoRock.gameObject.SetActive(false);

        Custom_Trigger window = Zone<Custom_Trigger>("WindowTrigger", t, new Vector3(0, 0, 300));
        window.challengeNumber = -1;
        window.window = Make("Window", window.transform, new Vector3(0, 1, 2));
        for (int i = 0; i < 3; i++)
        {
            // Three glass panes, kinematic, at local x -1, 0 and 1.
            Make("Glass_" + (i + 1), window.window.transform, new Vector3(i - 1, 0, 0)).AddComponent<Rigidbody>().isKinematic = true;
        }

        Arrow_Manager arrows = Make("Arrows", t, new Vector3(0, 2, 60)).AddComponent<Arrow_Manager>();
        // Three arrows spaced 3 units apart along z.
        arrows.allArrows = Many(3, i => Make("Arrow_" + (i + 1), arrows.transform, new Vector3(0, 0, 3 * i)).AddComponent<Renderer>());
        arrows.glowingMat = new Material { name = "ArrowGlow" };
        arrows.normalMat = new Material { name = "Arrow" };

        Land_Slide slide = Make("LandSlide", t, new Vector3(10, 20, 180)).AddComponent<Land_Slide>();
        // The stone waits as a prefab does: on itself, under a holder that is off, so its copies are on.
        slide.stonePrefab = Make("Stone", Make("Prefabs", slide.transform, false).transform);
        slide.stonePrefab.AddComponent<Rigidbody>();
        slide.maxStones = 5;
        slide.stoneLife = 4;
        slide.stoneSize = new Vector2(0.5f, 2);

        GameObject log = Make("Log", t, new Vector3(0, 1, 350), "LG_Col");
        log.AddComponent<Collider>().isTrigger = true;
        // The log's Animator is told to play "Logs_L" as soon as the log is built.
        log.AddComponent<Animator>().Play("Logs_L");
        log.AddComponent<logHitter>();

        Zone<Collider>("Mover", t, new Vector3(0, 0, 320), "FW_Col");

        Camera follow = Make("FollowCam", t, new Vector3(15, 8, 220)).AddComponent<Camera>();
        follow.gameObject.AddComponent<followCam>();
        // The hook and unhook triggers share one follow camera. The hook needs a minimum speed of
        // 40, and the unhook has hooking set to false.
        calculateSpeed hook = Zone<calculateSpeed>("HookTrigger", t, new Vector3(0, 0, 210));
        hook.followCam = follow;
        hook.minReachSpeed = 40;
        calculateSpeed unhook = Zone<calculateSpeed>("UnhookTrigger", t, new Vector3(0, 0, 240));
        unhook.followCam = follow;
        unhook.hooking = false;
        return level;
    }

    // The Racing scene's opponents on their path.
    static void AI(Transform parent)
    {
        AI_Bike_Settings settings = Make("AI_Settings").AddComponent<AI_Bike_Settings>();
        // Difficulties run Easy, Medium and Hard: waitTime 8, 6, 4; nodeFollowDistance 5, 4, 3;
        // maxSpeedMultiplier 0.8, 0.9, 1.0.
        settings.difficultyLevels = Many(3, i => new AI_Bike_Settings.difficultyVariables { name = new[] { "Easy", "Medium", "Hard" }[i], waitTime = 8 - 2 * i, nodeFollowDistance = 5 - i, maxSpeedMultiplier = 0.8f + 0.1f * i });
        // The steering values fall by 0.1 per band, from 1 down to 0.5.
        settings.Steer_Less_2 = 1;
        settings.Steer_Less_4 = 0.9f;
        settings.Steer_Less_6 = 0.8f;
        settings.Steer_Less_8 = 0.7f;
        settings.Steer_Less_10 = 0.6f;
        settings.Steer_More_10 = 0.5f;

        AI_Path path = Make("AI_Path").AddComponent<AI_Path>();
        path.lineColor = Color.green;
        for (int i = 0; i < 6; i++)
        {
            // Six nodes 80 units apart from z 0 to 400, with x alternating between 0 and 3.
            path.nodes.Add(Make("Node_" + i, path.transform, new Vector3(i % 2 == 0 ? 0 : 3, 0, 80 * i)).transform);
        }
        // Node 3, at z 240 and x 3, gets a slowdown with a break time of 0.5.
        Node_Speed_Info slowDown = path.nodes[3].gameObject.AddComponent<Node_Speed_Info>();
        slowDown.operation = Node_Speed_Info.typeOfSpeed.Decrease;
        slowDown.breakTime = 0.5f;

        for (int i = 1; i <= 2; i++)
        {
            GameObject bike = Make("AI_" + i);
            bike.AddComponent<Rigidbody>();
            bike.AddComponent<RCC_CarControllerV3>().maxspeed = 170;
            bike.AddComponent<BikeControl>();
            AI_Movement ai = bike.AddComponent<AI_Movement>();
            ai.myPath = path;
            // The two opponents get Skill 1 and 2 and share the one path.
            ai.Skill = i;
            ai.fallDistance = 10;
            ai.maxLeavableDist = 100;
            AI_Color_Picker color = bike.AddComponent<AI_Color_Picker>();
            color.randomizeColor = true;
            color.colMat = new Material { name = "AI_" + i };
        }
    }

    // Three bikes that Car_Selection and BikeSwitch hand control to, under the Fenlano camera rig
    // that follows the first, a SmoothFollow camera that follows Car_Selection's choice and an
    // RCC camera that follows BikeSwitch's.
    static void Selection()
    {
        // Three bikes 5 units apart in x, painted red, green and blue by index.
        RCC_CarControllerV3[] bikes = Many(3, i =>
        {
            GameObject bike = Make("Bike_" + i, null, new Vector3(5 * i, 0, 0), "Player");
            bike.AddComponent<Rigidbody>();
            AI_Color_Picker paint = bike.AddComponent<AI_Color_Picker>();
            paint.colMat = new Material { name = bike.name };
            paint.mainColor = new[] { Color.red, Color.green, new Color(0, 0, 1) }[i];
            return bike.AddComponent<RCC_CarControllerV3>();
        });

        Transform canvas = Make("Canvas").transform;
        GameObject rig = Make("FenlanoCamera", null, true, "MainCamera");
        rig.AddComponent<Camera>();
        rig.AddComponent<Animator>();
        rig.AddComponent<VignetteAndChromaticAberration>();
        Fenlano_Camera fc = rig.AddComponent<Fenlano_Camera>();
        // The Fenlano rig follows the first bike, and its pan parent and driver camera are
        // children of that bike.
        fc.target = bikes[0];
        fc.defaultCam = rig.transform;
        fc.cinematicCam = Make("CinematicCam", null, new Vector3(10, 6, -10)).transform;
        fc.panParent = Make("PanParent", bikes[0].transform).transform;
        fc.driverCam = Make("DriverCam", bikes[0].transform, new Vector3(0, 1.2f, 0.2f)).transform;
        // The pan area sits directly under the Canvas, so Show lists it as a window and swipe
        // drags it.
        fc.theMP = Make("PanArea", canvas).AddComponent<Fenlano_Pan>();
        fc.enablePanning = true;
        fc.camDistance = 6;
        fc.camHeight = 2;

        SmoothFollow follow = Make("FollowCamera").AddComponent<SmoothFollow>();
        follow.gameObject.AddComponent<Camera>();

        Car_Selection selection = Make("Selection").AddComponent<Car_Selection>();
        selection.allCars = bikes;
        selection.theSF = follow;
        selection.theRCSM = Make("RCC_SceneManager").AddComponent<RCC_SceneManager>();

        BikeSwitch bikeSwitch = Make("BikeSwitch").AddComponent<BikeSwitch>();
        // BikeSwitch gets the bikes' transforms in the same order as Car_Selection's allCars.
        bikeSwitch.Bikes = Array.ConvertAll(bikes, b => b.transform);
        GameObject switchCamera = Make("SwitchCamera");
        switchCamera.AddComponent<Camera>();
        switchCamera.AddComponent<RCC_Camera>();
        bikeSwitch.MyCamera = switchCamera.transform;
    }
}
