/*
 * Chooses which bike is shown in a level scene and routes the in-race buttons (retry, continue,
 * next level, pause, back to menus) to that bike's Complete_Level component. Awake leaves only the
 * bike at the stored index active and hides the pause screen. Start points the camera at that
 * bike, restores the saved volume and sets the camera framing from the saved level number. The
 * same level test is repeated in Start, Retry and NextLevel: levels 4 and 5 get a higher, farther,
 * steeper camera. PauseGame owns Time.timeScale and the gamePaused flag, which each navigation
 * method checks first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Bike_Manager : MonoBehaviour
{
   public GameObject[] allBikes;
   public int currentBikeIndex;
   public GameObject currentBike;

   public RCC_Camera theBC;

   private ILDS theILDS;

   public GameObject pauseScreen;
   public Animator pauseScreenAnime;
   public Slider audioSlider;

   public bool gamePaused;
   private int noRetry;

   public RCC_Camera _cameraObj;

   void Awake()
   {
      theILDS = FindObjectOfType<ILDS>();

      if(theILDS == null)
      {
         Debug.Log("Won't be able to update bike because no ILDS was found!");
      }
      else
      {
         // When an ILDS exists, its settings override the inspector index; the index must lie
         // within allBikes or the indexing below throws.
         currentBikeIndex = theILDS.settings.bikeIndex;
      }

      // Every bike is hidden first so that exactly one stays active.
      foreach(GameObject g in allBikes)
      {
         g.SetActive(false);
      }
      allBikes[currentBikeIndex].SetActive(true);
      currentBike = allBikes[currentBikeIndex];

      DisablePauseScreen();

      LT_Manager.Instance.measurePerformance();
   }

   void Start()
   {
      if(currentBike != null && theBC != null)
      {
         theBC.SetTarget(currentBike);
      }

      // "GP_Vol" stores the complement of the volume, so a slider at 0.8 saves 0.2; a key that was
      // never saved reads 0, which gives full volume.
      float f = PlayerPrefs.GetFloat("GP_Vol");
      audioSlider.value = (1 - f);
      AudioListener.volume = (1 - f);

      audioSlider.onValueChanged.AddListener(delegate{OnAudioChanged(audioSlider.value);});

      int currentlvlindex=PlayerPrefs.GetInt("currentlevel");

      // Only levels 4 and 5 take the wide framing: level 3 or 6 gets height 5, distance 10 and
      // pitch 10, while level 4 gets 8, 12 and 25.
      if(currentlvlindex < 4 || currentlvlindex > 5)
      {
        _cameraObj.maxhight=5;
        _cameraObj.maxDist=10f;
        _cameraObj.TPSPitchAngle=10f;

        Debug.Log("currentLevel>1::"+currentlvlindex);
      }
      else
      {
        _cameraObj.maxhight=8;
        _cameraObj.maxDist=12;
        _cameraObj.TPSPitchAngle=25;

         Debug.Log("currentLevel>2::"+currentlvlindex);
      }
   }

   public void Retry()
   {
      if(gamePaused)
      {
         PauseGame(false);
      }

      if(gameObject.GetComponent<Race_Manager>().currentMode == Race_Manager.gameMode.Impossible)
      {
         chart_Ads.chart_AdsInstance.ShowAds();
      }
      else
      {
      }

      // Here the level comes from the bike's own levelIndex rather than from PlayerPrefs.
      int currentlvlindex=currentBike.GetComponent<Complete_Level>().levelIndex;

      if(currentlvlindex < 4 || currentlvlindex > 5)
      {
        _cameraObj.maxhight=5;
        _cameraObj.maxDist=10f;
        _cameraObj.TPSPitchAngle=10f;
      }
      else
      {
        _cameraObj.maxhight=8;
        _cameraObj.maxDist=12;
        _cameraObj.TPSPitchAngle=25;
      }
      
      currentBike.GetComponent<Complete_Level>().Retry();
   }

   public void ContinueRace()
   {
      currentBike.GetComponent<Complete_Level>().ContinueRace();
      gameObject.GetComponent<Graphics_Manger>().ReInitializeFPS_Timer();
   }

   public void NextLevel()
   {
      if(gamePaused)
      {
         PauseGame(false);
      }
      
      ShowInterstitialScript.instance.ShowInterstitialButtonClicked();
      currentBike.GetComponent<Complete_Level>().NextLevel();

      int currentlvlindex=currentBike.GetComponent<Complete_Level>().levelIndex;

      if(currentlvlindex < 4 || currentlvlindex > 5)
      {
        _cameraObj.maxhight=5;
        _cameraObj.maxDist=10f;
        _cameraObj.TPSPitchAngle=10f;
      }
      else
      {
        _cameraObj.maxhight=8;
        _cameraObj.maxDist=12;
        _cameraObj.TPSPitchAngle=25;
      }
      // Complete_Level.NextLevel has already saved the new "currentlevel", so the reloaded scene's
      // Awake and Start pick up that level.
      SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
   }

   public void PauseGame(bool flag)
   {
      gamePaused = flag;
      if(flag)
      {
         pauseScreen.SetActive(true);
         pauseScreenAnime.Play("Pause_Screen_Entry");
         // At timeScale 0, physics stops and every WaitForSeconds coroutine stalls until the game
         // is unpaused.
         Time.timeScale = 0;
      }
      else
      {
         pauseScreenAnime.Play("Pause_Screen_Exit");
         // The exit animation gets one second before the panel is hidden. Invoke counts scaled
         // time, which resumes normally because timeScale is restored on the next line.
         Invoke("DisablePauseScreen", 1f);
         Time.timeScale = 1;
      }
   }
   
   void OnAudioChanged(float f)
   {
      AudioListener.volume = f;
      PlayerPrefs.SetFloat("GP_Vol", (1 - f));
   }

   void DisablePauseScreen()
   {
      pauseScreen.SetActive(false);
   }

   public void BackToMain()
   {
      ShowInterstitialScript.instance.ShowInterstitialButtonClicked();

      if(gamePaused)
      {
         PauseGame(false);
      }
      
      // A single-mode LoadScene finishes later in the frame, so this flag is already set when the
      // main scene's scripts run.
      SceneManager.LoadScene(0);
      if(theILDS != null)
      {
         theILDS.openInGarage = false;
      }
   }

   public void BackToGarage()
   {
      if(theILDS != null)
      {
         theILDS.openInGarage = true;
      }
      else
      {
         // Without an ILDS the main scene still loads, just without the garage request.
         Debug.LogError("To open garage , start game from main menu !");
      }
      if(gamePaused)
      {
         PauseGame(false);
      }
      SceneManager.LoadScene(0);
   }
}
