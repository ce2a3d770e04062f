/*
 * Starts races through StartRace, triggers zones with Enter and advances frames, then reads the
 * manager, the bike's Complete_Level and PlayerPrefs. The tests cover the graphics setting and the
 * slow-frame warning, where the bike and level start, lives per mode, and the slow-motion finish
 * and what it saves. They also cover stars and progress, dead zones and checkpoints, time up,
 * pause, and the way back to the menu. Level keys are zero-based, so currentlevel 4 shows Level_5
 * and ST_Chal9 holds the stars of Challenge's tenth level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The race scene's manager, the player's bike and the zones of its current level.
public abstract class RaceTest : GameTest
{
    /// <summary>
    /// Both managers live on the same "Manager" object and, like the bike, are looked up on every
    /// access, so they follow scene reloads.
    /// </summary>
    protected static Bike_Manager BM { get { return Find<Bike_Manager>("Manager"); } }
    protected static Race_Manager RM { get { return Find<Race_Manager>("Manager"); } }
    protected static GameObject Bike { get { return BM.currentBike; } }
    protected static Complete_Level CL { get { return Bike.GetComponent<Complete_Level>(); } }
    protected static bool Shown(string name) { return Find(name).activeInHierarchy; }
    protected static string At(GameObject g) { return g.transform.position.ToString(); }

    // The bike enters the zone of that name on the current level.
    protected static void Enter(string zone, bool enter = true) { Host.Trigger(Bike, Find(zone), enter); }
}

// The race scenes: graphics, start, finish, lives and checkpoints, time up, pause.
public class RaceTests : RaceTest
{
    [Fact]
    public void GraphicsToggleIsSavedAndAppliedInTheRace()
    {
        StartGame();
        Find<Menu_Button_Manager>("Menu").ChangeGraphics();
        Assert.Equal("LOW", Find<Text>("GraphicsLevel").text);
        Assert.Equal(1, PlayerPrefs.GetInt("GR_Low"));
        StartRace("Impossible");
        Assert.True(Shown("LowGraphics"));
        Assert.False(Shown("HighGraphics"));
    }

    [Fact]
    public void SlowFramesAskToGoLowUntilHiddenOrLow()
    {
        StartRace("Impossible");
        Graphics_Manger gm = Find<Graphics_Manger>("Manager");
        // 400 ordinary frames don't trigger the warning; 60 frames of 0.1 s each, ten per second,
        // do.
        Host.Frames(400);
        Assert.False(Shown("FPSWarning"));
        Host.Frames(60, 0.1f);
        Assert.True(Shown("FPSWarning"));
        // After hiding the warning and restarting its timer, the same slow frames don't bring it
        // back, and graphics stay high.
        gm.HideFPS_Window();
        gm.ReInitializeFPS_Timer();
        Host.Frames(60, 0.1f);
        Assert.False(Shown("FPSWarning"));
        Assert.True(Shown("HighGraphics"));

        StartRace("Impossible");
        Host.Frames(60, 0.1f);
        // Confirming saves GR_Low as 1 and switches to low graphics, after which slow frames no
        // longer warn.
        Find<Graphics_Manger>("Manager").ConfirmLowSettings();
        Host.Frames(60, 0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("GR_Low"));
        Assert.False(Shown("FPSWarning"));
        Assert.True(Shown("LowGraphics"));
        Assert.False(Shown("HighGraphics"));
    }

    [Fact]
    public void RaceStartsWithTheChosenBikeOnTheSavedLevel()
    {
        StartGame();
        Find<Garage_Manager.Garage_Manager_Bikes>("Menu").NextBike();
        Find<Garage_Manager.Garage_Manager_Bikes>("Menu").NextBike();
        PlayerPrefs.SetInt("currentlevel", 4);
        SceneManager.LoadScene("Impossible");
        Host.Frame();
        // The start point is moved after the first frame, and the second frame places the bike
        // there, at (4, 2, 10).
        Find<Level_Stats>("Level_5").startPoint.localPosition = new Vector3(4, 2, 10);
        Host.Frame();

        // Two NextBike calls choose Bike_2, which replaces Bike_0 and becomes the camera's target
        // with the race settings checked below.
        Assert.Equal("Bike_2", Bike.name);
        Assert.False(Shown("Bike_0"));
        Assert.Same(Bike, Find<RCC_Camera>("RaceCamera").playerCar);
        Assert.Equal(8, Find<RCC_Camera>("RaceCamera").maxhight);
        Assert.Equal(25, Find<RCC_Camera>("RaceCamera").TPSPitchAngle);
        Assert.True(Shown("Level_5"));
        Assert.False(Shown("Level_1"));
        Assert.Equal("(4.00, 2.00, 10.00)", At(Bike));
        Assert.True(RM.raceStarted);
        Assert.Equal(2, CL.lives);
    }

    [Theory]
    [InlineData("Challenge", 1)]
    [InlineData("Impossible", 2)]
    [InlineData("Racing", 2000)]
    public void LivesByMode(string scene, int lives)
    {
        StartRace(scene);
        Assert.Equal(lives, CL.lives);
    }

    [Fact]
    public void FinishInSlowMotionSavesProgressAndGoesOn()
    {
        StartRace("Impossible");
        Enter("Finish");
        // 62 frames after the finish, the game runs at a tenth of normal speed; 200 more frames
        // bring it back to 1.
        Host.Frames(62);
        Assert.Equal(0.1f, Time.timeScale);
        Host.Frames(200);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Bike.activeSelf);
        Assert.True(Shown("NextLevel"));
        Assert.Equal("01", Find<Text>("LevelNumber").text);
        // Finishing the first level saves one completed level and three stars in ST_Impo0, adds
        // 100 money to the 200, and counts one win and one race.
        Assert.Equal(1, PlayerPrefs.GetInt("LE_Im"));
        Assert.Equal(3, PlayerPrefs.GetInt("ST_Impo0"));
        Assert.Equal(300, PlayerPrefs.GetInt("PL_Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("STAT_Won"));
        Assert.Equal(1, PlayerPrefs.GetInt("STAT_Rac"));

        // NextLevel saves index 1 and counts a second race before the next level shows.
        BM.NextLevel();
        Host.Frames(2);
        Assert.Equal(1, PlayerPrefs.GetInt("currentlevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("STAT_Rac"));
        Assert.True(Shown("Level_2"));
        Assert.False(Shown("NextLevel"));
    }

    [Fact]
    public void TheLastImpossibleLevelLeavesTheMenuOnTwenty()
    {
        StartRace("Impossible", 19);
        Finish();
        // Finishing the twentieth level leaves the completed count at 19, yet the menu still shows
        // 20 as the next level.
        Assert.Equal(19, PlayerPrefs.GetInt("LE_Im"));
        StartGame();
        Find<Level_Manager>("Menu").ApplyImpossible();
        Assert.Equal("20", Find<Text>("LevelNo").text);
    }

    /// <summary>
    /// 300 frames cover the slow-motion finish, which took about 260 frames in the test above.
    /// </summary>
    void Finish()
    {
        Enter("Finish");
        Host.Frames(300);
    }

    [Fact]
    public void StarsByTimeLastLevelAndRetry()
    {
        StartRace("Challenge", 9);
        // Finishing Challenge's last level after 50 one-second frames earns 2 stars, and no
        // next-level button appears.
        Host.Frames(50, 1f);
        Finish();
        Assert.Equal(2, PlayerPrefs.GetInt("ST_Chal9"));
        Assert.False(Shown("NextLevel"));
        Assert.Equal("10", Find<Text>("LevelNumber").text);
        Assert.Equal(10, PlayerPrefs.GetInt("LE_Ch"));

        Bike.transform.position = new Vector3(3, 0, 390);
        BM.Retry();
        Assert.False(RM.finishScreen.activeSelf);
        Assert.Equal(At(Find("Start")), At(Bike));
        // Retry puts the bike back at Start, hides the finish screen and resets the timer to 90.
        Assert.Equal(90, RM.raceTimer);
        Host.Frames(75, 1f);
        Finish();
        Assert.Equal(2, PlayerPrefs.GetInt("ST_Chal9"));
        // Each of the two finishes paid 550 on top of the starting 200, and the stars stay at 2.
        Assert.Equal(200 + 2 * 550, PlayerPrefs.GetInt("PL_Money"));
        Assert.Equal(2, PlayerPrefs.GetInt("STAT_Rac"));

        // Replaying a lower level keeps the progress.
        StartRace("Challenge", 2);
        Finish();
        // Replaying a lower level saves its stars but keeps the higher completed count.
        Assert.Equal(10, PlayerPrefs.GetInt("LE_Ch"));
        PlayerPrefs.SetInt("LE_Ra", 6);
        StartRace("Racing", 2);
        Finish();
        Assert.Equal(3, PlayerPrefs.GetInt("ST_Race2"));
        Assert.Equal(6, PlayerPrefs.GetInt("LE_Ra"));
    }

    [Fact]
    public void DeadZonesRespawnAtTheCheckpointUntilLivesRunOutOrInChallenge()
    {
        StartRace("Impossible");
        Bike.transform.position = new Vector3(0, 0, 200);
        Enter("Checkpoint");
        Bike.transform.position = new Vector3(0, -20, 260);
        Enter("DeadZone");
        // The first dead zone costs one of the two lives and respawns the bike one unit above the
        // checkpoint.
        Assert.Equal("(0.00, 1.00, 200.00)", At(Bike));
        Assert.Equal(1, CL.lives);
        Enter("DeadZone");
        // With no lives left, the fail screen comes after a delay, one crash is counted, and the
        // timer freezes.
        Host.Frames(125);
        Assert.False(Bike.activeSelf);
        Assert.True(Shown("LevelFailed"));
        Assert.False(Shown("TimeUp"));
        Assert.Equal(1, PlayerPrefs.GetInt("STAT_Cra"));
        float left = RM.raceTimer;
        Host.Frames(60);
        Assert.Equal(left, RM.raceTimer);

        // ContinueRace brings the bike back at the checkpoint without using a life.
        BM.ContinueRace();
        Assert.False(Shown("Fail"));
        Assert.True(Bike.activeSelf);
        Assert.Equal("(0.00, 1.00, 200.00)", At(Bike));
        Assert.Equal(1, CL.lives);

        // Out of lives again: the finish reached before the delayed fail still wins.
        Enter("DeadZone");
        Host.Frames(90);
        Enter("Finish");
        Host.Frames(300);
        Assert.True(RM.finishScreen.activeSelf);
        Assert.False(RM.failScreen.activeSelf);

        // After a retry a dead zone sends the bike to the level's start, not the old checkpoint.
        BM.Retry();
        Enter("DeadZone");
        Assert.Equal("(0.00, 1.00, 0.00)", At(Bike));

        StartRace("Challenge");
        Enter("DeadZone");
        // Challenge has a single life, so the first dead zone fails the race without waiting for
        // frames.
        Assert.True(Shown("LevelFailed"));
        Assert.False(Bike.activeSelf);
    }

    [Fact]
    public void TimeUpFailsAndContinueRestartsTheTimer()
    {
        StartRace("Challenge");
        // 95 one-second frames run past the 90-second timer; the time-up screen shows and no crash
        // is counted.
        Host.Frames(95, 1f);
        Assert.False(Bike.activeSelf);
        Assert.True(Shown("TimeUp"));
        Assert.False(Shown("LevelFailed"));
        Assert.Equal(0, PlayerPrefs.GetInt("STAT_Cra"));

        BM.ContinueRace();
        Assert.False(Shown("Fail"));
        Assert.True(Bike.activeSelf);
        Host.Frames(10, 1f);
        // Continue restarts the timer at 90, so after 10 seconds it reads 80.
        Assert.Equal(80, RM.raceTimer, 2);
    }

    [Fact]
    public void PauseVolumeAndBackToMenuOrGarage()
    {
        StartRace("Impossible");
        BM.PauseGame(true);
        float left = RM.raceTimer;
        Host.Frames(60);
        Assert.True(Shown("Pause"));
        Assert.Equal(left, RM.raceTimer);
        BM.PauseGame(false);
        Host.Frames(50);
        // After unpausing, the panel stays up past 50 frames and is gone by 70, and the timer runs
        // again.
        Assert.True(Shown("Pause"));
        Host.Frames(20);
        Assert.False(Shown("Pause"));
        Assert.True(RM.raceTimer < left);

        Find<Slider>("Volume").value = 0.25f;
        Assert.Equal(0.25f, AudioListener.volume);
        // The race's volume slider also saves 1 minus its value.
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("GP_Vol"));
        BM.BackToMain();
        Host.Frames(2);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("Garage"));

        StartRace("Racing");
        // The saved volume is read back into the next race's slider, and BackToGarage opens the
        // garage instead of the main screen.
        Assert.Equal(0.25f, Find<Slider>("Volume").value);
        BM.BackToGarage();
        Host.Frames(2);
        Assert.True(Shown("Garage"));
        Assert.False(Shown("MainMenu"));
    }
}
