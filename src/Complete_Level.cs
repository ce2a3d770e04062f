/*
 * Runs one bike through a level: it activates the saved level, places the bike on that level's
 * start point, spends lives on DeadZone hits and ends the race on the Finish trigger or when lives
 * run out. Both endings deactivate the bike and ask Race_Manager for the end screen, optionally
 * after a slow-motion coroutine. Retry, ContinueRace and NextLevel come from Bike_Manager's
 * buttons and reset timeScale, raceCompleted, the crash flag and the bike pose so the race can run
 * again. initPos and initRot hold the current level's start pose and are rewritten only in Start
 * and NextLevel.
 */
using UnityEngine;
using System.Collections;

public class Complete_Level : MonoBehaviour
{
	public GameObject[] allLevels;
	public int levelIndex;
	public Race_Manager theRM;
	public Level_Stats currentLevel;
	public bool raceCompleted;

	private ILDS theILDS;

   [Tooltip("Will be 0 in Challenge, 3 in Impossible and Infinite in Racing")]
   public int lives;
   RCC_CarControllerV3 thisBC;
   bool tempCrashed;
   Vector3 initPos;
   Vector3 initRot;
	// Use this for initialization
	void Start ()
	{
		if(theRM == null)
		{
			theRM = FindObjectOfType<Race_Manager>();
		}

		foreach(GameObject g in allLevels)
		{
			g.SetActive(false);
		}

		thisBC = GetComponent<RCC_CarControllerV3>();
		
		theILDS = FindObjectOfType<ILDS>();
   
      // An unsaved "currentlevel" reads 0, the first level; the value must index into allLevels.
      levelIndex = PlayerPrefs.GetInt("currentlevel");
		allLevels[levelIndex].SetActive(true);
      
      currentLevel = allLevels[levelIndex].GetComponent<Level_Stats>();
      
      Debug.Log("Level activation completed!");
      // HandleBegining runs before the bike is moved onto the start point.
      theRM.HandleBegining();

      transform.position = currentLevel.startPoint.position;
      transform.eulerAngles = currentLevel.startPoint.eulerAngles;

      initRot = transform.eulerAngles;
      initPos = transform.position;
   }


   // Update is called once per frame
   void Update()
   {
      // tempCrashed starts the delayed fail once; Retry and ContinueRace clear it.
      if (lives <= 0 && !tempCrashed)
      {
         tempCrashed = true;
         StartCoroutine(FailRaceAfter(2));
      }
	}

	void OnTriggerEnter(Collider c)
	{
		// raceCompleted makes the finish fire once, and DeadZone hits after finishing are ignored.
		if(c.tag == "Finish" && !raceCompleted && (levelIndex <= allLevels.Length-1))
		{
			raceCompleted = true;

			// In Race mode, reaching the finish starts no slow-motion effect here.
			if(theRM.currentMode != Race_Manager.gameMode.Race)
			{
            Debug.Log("Called Finish_Effect on reaching finish");
				StartCoroutine(FinishEffect());
			}
		}
		else if(c.tag == "DeadZone" && !raceCompleted)
		{
			// Outside Challenge, a fall costs a life and respawns at the last checkpoint.
			// Impossible starts with 2 lives, so the second fall leaves 0 and Update schedules the
			// delayed fail. In Challenge, any fall fails at once.
			if (lives >0 )
			{
				if(theRM.currentMode != Race_Manager.gameMode.Challenge)
            {
                GetComponent<Bike_Checkpoints>().ResetLastCP();
                lives--;
            }
				else
				{
					FailRace();
				}
			}
         else {
            FailRace();
         }
		}
	}

   IEnumerator FailRaceAfter(float t)
   {
      // WaitForSeconds counts scaled time, so a pause stretches this delay.
      yield return new WaitForSeconds(t);
      // A race completed in the meantime does not fail.
      if (!raceCompleted)
      {
         FailRace();
      }
   }
 
	IEnumerator FinishEffect()
	{
		theRM.FinishRaceAndShowWinningEffect(true);
      
		yield return new WaitForSeconds(1f);
		// The waits below also run in scaled time: 0.1 s at scale 0.1 lasts about 1 real second,
		// and 0.015 s at 0.02 about 0.75 s.
		Time.timeScale = .1f;

		yield return new WaitForSeconds(0.1f);
		Time.timeScale = .02f;

		yield return new WaitForSeconds(0.015f);
		Time.timeScale = 1;

		FinishRace();
	}
   
   
   public void AssignLives()
   {
      if (theRM.currentMode == Race_Manager.gameMode.Challenge)
      {
         lives = 1;
      }
      else if (theRM.currentMode == Race_Manager.gameMode.Impossible)
      {
         lives = 2;

      }
      else if (theRM.currentMode == Race_Manager.gameMode.Race)
      {
         lives = 2000;
      }
   }

	public void FinishRace()
	{
      chart_Ads.chart_AdsInstance.ShowAds();
      
      // Level numbers show two digits: index 4 shows "05" and index 9 shows "10".
      if(levelIndex < 9)
      {
         theRM.currentLevTxt.text = "0" + (levelIndex + 1).ToString();
      }
      else
      {
         theRM.currentLevTxt.text = "" + (levelIndex + 1).ToString();
      }
      

		// Deactivating the bike also stops any coroutine still running on it, such as a pending
		// FailRaceAfter.
		gameObject.SetActive(false);
		Debug.Log("Deactivated bike");

		if(theRM.currentMode == Race_Manager.gameMode.Challenge)
		{
			// Saved progress is only ever raised, so replaying a lower level keeps it.
			PlayerPrefs.SetInt("LE_Ch", Mathf.Max(PlayerPrefs.GetInt("LE_Ch"), levelIndex + 1));
		}
		else if(theRM.currentMode == Race_Manager.gameMode.Impossible)
		{
			if(PlayerPrefs.GetInt("LE_Im") <= levelIndex)
         {
            // The last level keeps the saved index on itself: the menu counts Impossible levels from 01 to 20.
            PlayerPrefs.SetInt("LE_Im", Mathf.Min(levelIndex + 1, allLevels.Length - 1));
         }
		}
		else if(theRM.currentMode == Race_Manager.gameMode.Race)
		{
			PlayerPrefs.SetInt("LE_Ra", Mathf.Max(PlayerPrefs.GetInt("LE_Ra"), levelIndex + 1));
		}

      // Only the last level passes true to ShowFinishScreen.
      if(levelIndex < allLevels.Length-1)
		{
			theRM.ShowFinishScreen(false);
		}
		else
		{
			theRM.ShowFinishScreen(true);
		}
		
	}
   
   
   public void Retry()
	{
      Time.timeScale = 1f;
      raceCompleted = false;
      tempCrashed = false;
		// Velocities are cleared so the bike does not keep its crash momentum after the teleport.
		thisBC.rb.velocity = new Vector3(0, 0, 0);
		thisBC.rb.angularVelocity = new Vector3(0, 0, 0);
      foreach (GameObject n in currentLevel.allNitros)
      {
         n.SetActive(true);
      }
      // The level's obstacles are put back where they started.
      foreach (Custom_Trigger ct in currentLevel.GetComponentsInChildren<Custom_Trigger>())
      {
         ct.ReinitializeObstacle();
      }

      // The bike is moved while inactive and then re-enabled, which runs OnEnable on its
      // components.
      gameObject.SetActive(false);
		transform.position = initPos;
		transform.eulerAngles = initRot;
		gameObject.SetActive(true);
      // Respawns go back to this level's start, not to the previous attempt's checkpoint.
      GetComponent<Bike_Checkpoints>().GetSecurePositionFromLevel();

      theRM.HandleBegining();
	}

	public void StartFailEffect()
	{
		StartCoroutine(FailEffect());
	}
	
	IEnumerator FailEffect()
	{
		theRM.FinishRaceAndShowWinningEffect(false);

		yield return new WaitForSeconds(1f);
		Time.timeScale = .1f;

		yield return new WaitForSeconds(0.1f);
		Time.timeScale = .02f;

		yield return new WaitForSeconds(0.015f);
		Time.timeScale = 1;

		FailRace();
	}


	public void FailRace()
	{
      gameObject.SetActive(false);
		Debug.Log("Deactivated bike");

      // A remaining timer means the bike failed by falling; a timer at or below zero shows the
      // time-up title instead.
      if (theRM.raceTimer > 0)
      {

         theRM.levelfailedtitle.SetActive(true);
         theRM.timeuptitle.SetActive(false);
      }
      else{
         theRM.levelfailedtitle.SetActive(false);
         theRM.timeuptitle.SetActive(true);

      }
		theRM.ShowFailScreen();
	}

	public void ContinueRace()
	{
		Time.timeScale = 1f;
      theRM.failScreen.SetActive(false);
      // After lives have run out, continuing grants one life and clears tempCrashed so a later
      // loss can fail the race again.
      if(lives <=0)
      {
         lives=1;
         tempCrashed = false;
         theRM.raceStarted = true;
      }
      // Race_Manager's AdContinueInitialize is called only when the timer has expired.
      if(theRM.raceTimer <= 0)
      {
         theRM.AdContinueInitialize();
      }
      theRM.GetComponent<Graphics_Manger>().ReInitializeFPS_Timer();
      GetComponent<Bike_Checkpoints>().ResetLastCP();
		raceCompleted = false;
	}

	public void NextLevel()
	{
		Time.timeScale = 1f;
      
		levelIndex++;
      
      // Saved so that the scene reload in Bike_Manager.NextLevel starts on the new level.
      PlayerPrefs.SetInt("currentlevel",levelIndex);
      
      raceCompleted = false;
     
		foreach(GameObject g in allLevels)
		{
			g.SetActive(false);
		}

		allLevels[levelIndex].SetActive(true);
		currentLevel = allLevels[levelIndex].GetComponent<Level_Stats>();
		
		Level_Stats theLS = allLevels[levelIndex].GetComponent<Level_Stats>();
		
		transform.position = theLS.startPoint.position;
		transform.eulerAngles = theLS.startPoint.eulerAngles;

		initPos = transform.position;
		initRot = transform.eulerAngles;
		foreach (GameObject n in theLS.allNitros)
      {
         n.SetActive(true);
      }
      gameObject.SetActive(false);
      transform.position = initPos;
      transform.eulerAngles = initRot;

      gameObject.SetActive(true);
      // In every mode except Challenge, the bike leaves the start already moving at 50 units per
      // second along the start point's forward axis.
      if (theRM.currentMode != Race_Manager.gameMode.Challenge)
         thisBC.rb.velocity = currentLevel.startPoint.transform.forward * 50;

      if (GetComponent<Bike_Ranking>() != null)
      { 
         GetComponent<Bike_Ranking>().InitializeOpponent(theLS.finishPoint);
      }

      if (GetComponent<Bike_Checkpoints>() != null)
      {
         GetComponent<Bike_Checkpoints>().GetSecurePositionFromLevel();
      }
		theRM.HandleBegining(false);
		
	}
	
	/// <summary>
	/// Both getters read the pose from the level on every call rather than using initPos or
	/// initRot.
	/// </summary>
	public Vector3 ReturnStartPos()
	{
		return allLevels[levelIndex].GetComponent<Level_Stats>().startPoint.position;
	}
	
	public Vector3 ReturnStartRot()
	{
		return allLevels[levelIndex].GetComponent<Level_Stats>().startPoint.eulerAngles;
	}
}
