using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the race of a race scene: the timer, the lives handed to the bike, the end of a Race-mode
/// race against the AI, and the finish and fail screens. Sits on the manager object beside
/// Bike_Manager and Graphics_Manger.
/// </summary>
public class Race_Manager : MonoBehaviour
{
    public enum gameMode
    {
        Race,
        Challenge,
        Impossible
    }

    public gameMode currentMode;

    [Tooltip("Seconds allowed for a level of this scene")]
    public float levelTime = 120;
    public float raceTimer;
    public bool raceStarted;

    public Camera_SE theCamSE;

    [Header("UI")]
    public Text currentLevTxt;
    public GameObject finishScreen;
    public GameObject nextLevelBTN;
    public GameObject failScreen;
    public GameObject levelfailedtitle;
    public GameObject timeuptitle;

    Bike_Manager theBM;

    void Awake()
    {
        theBM = GetComponent<Bike_Manager>();
    }

    void Update()
    {
        // The clock stops while the bike is off: finished, failed, or behind the fail screen.
        if (!raceStarted || !theBM.currentBike.activeSelf)
        {
            return;
        }

        Complete_Level theCL = theBM.currentBike.GetComponent<Complete_Level>();

        // In Race mode the first to the finish wins: an AI bike there first loses the race.
        if (currentMode == gameMode.Race)
        {
            foreach (AI_Movement ai in FindObjectsOfType<AI_Movement>())
            {
                if (ai.completedRace)
                {
                    theCL.StartFailEffect();
                    return;
                }
            }

            if (theCL.raceCompleted)
            {
                FinishRaceAndShowWinningEffect(true);
                theCL.FinishRace();
                return;
            }
        }

        raceTimer -= Time.deltaTime;

        if (raceTimer <= 0)
        {
            // FailRace shows "time up" because no time is left.
            raceTimer = 0;
            raceStarted = false;
            theCL.StartFailEffect();
        }
    }

    // countRace is false where the scene reloads next and counts the race when it starts again.
    public void HandleBegining(bool countRace = true)
    {
        Complete_Level theCL = theBM.currentBike.GetComponent<Complete_Level>();

        raceTimer = levelTime;
        raceStarted = true;
        theCamSE.finishEffect = false;

        finishScreen.SetActive(false);
        failScreen.SetActive(false);

        if (countRace)
        {
            PlayerPrefs.SetInt("STAT_Rac", PlayerPrefs.GetInt("STAT_Rac") + 1);
        }

        theCL.AssignLives();

        if (theCL.GetComponent<Bike_Ranking>() != null)
        {
            theCL.GetComponent<Bike_Ranking>().InitializeOpponent(theCL.currentLevel.finishPoint);
        }

        // The AI bikes start again from their start node with the player.
        foreach (AI_Movement ai in FindObjectsOfType<AI_Movement>())
        {
            ai.ReInitializeAI();
            ai.startRacing = true;
        }
    }

    public void FinishRaceAndShowWinningEffect(bool won)
    {
        raceStarted = false;

        if (won)
        {
            theCamSE.finishEffect = true;
            theCamSE.EaseTo(theCamSE.finishValues, 1);
        }
    }

    public void ShowFinishScreen(bool lastLevel)
    {
        Complete_Level theCL = theBM.currentBike.GetComponent<Complete_Level>();
        Level_Stats theLS = theCL.currentLevel;

        finishScreen.SetActive(true);
        nextLevelBTN.SetActive(!lastLevel);

        // Stars by the time taken: 3 within timeFor3Stars, 2 within timeFor2Stars, else 1.
        float timeTaken = levelTime - raceTimer;
        int stars = 1;
        if (timeTaken <= theLS.timeFor3Stars)
        {
            stars = 3;
        }
        else if (timeTaken <= theLS.timeFor2Stars)
        {
            stars = 2;
        }

        string starsKey = "ST_Race";
        if (currentMode == gameMode.Impossible)
        {
            starsKey = "ST_Impo";
        }
        else if (currentMode == gameMode.Challenge)
        {
            starsKey = "ST_Chal";
        }
        // The best count is kept, as saved progress keeps the highest level.
        PlayerPrefs.SetInt(starsKey + theCL.levelIndex, Mathf.Max(PlayerPrefs.GetInt(starsKey + theCL.levelIndex), stars));

        PlayerPrefs.SetInt("PL_Money", PlayerPrefs.GetInt("PL_Money") + theLS.levelCompletionReward);
        PlayerPrefs.SetInt("STAT_Won", PlayerPrefs.GetInt("STAT_Won") + 1);
    }

    public void ShowFailScreen()
    {
        failScreen.SetActive(true);

        // Time still left means the bike crashed.
        if (raceTimer > 0)
        {
            PlayerPrefs.SetInt("STAT_Cra", PlayerPrefs.GetInt("STAT_Cra") + 1);
        }
    }

    public void AdContinueInitialize()
    {
        raceTimer = levelTime;
        raceStarted = true;
    }
}
