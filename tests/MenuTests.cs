/*
 * Drives the menu scene through its managers' public calls and checks what the player would see.
 * It covers the level counter and progress bar, saved settings, the screens that Back and Escape
 * step through, each mode's level carousel, the unlock purchase, and the stats and bonus windows.
 * Each test seeds PlayerPrefs before StartGame so the menu reads them when it starts. It then
 * calls the button handlers directly and reads the resulting UI through MenuTest's lookup helpers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The menu scene as examples/Play builds it; a click is the call its button makes.
public abstract class MenuTest : GameTest
{
    /// <summary>
    /// Both getters call Find on every access instead of caching, so after a scene reload they
    /// return whatever Find gives for the new scene.
    /// </summary>
    protected static Menu_Button_Manager M { get { return Find<Menu_Button_Manager>("Menu"); } }
    protected static Level_Manager L { get { return Find<Level_Manager>("Menu"); } }
    protected static string T(string name) { return Find<Text>(name).text; }
    protected static bool On(string name) { return Find(name).activeSelf; }
    /// <summary>
    /// Reads the saved money straight from PlayerPrefs; GetInt returns 0 for a missing key.
    /// </summary>
    protected static int Money { get { return PlayerPrefs.GetInt("PL_Money"); } }
    /// <summary>
    /// Builds the image name from star and then level, so Star(3, 1) reads the sprite of "Star3_1",
    /// compared below against StarFilled or StarEmpty.
    /// </summary>
    protected static string Star(int star, int level) { return Find<Image>("Star" + star + "_" + level).sprite.name; }
}

public class MenuTests : MenuTest
{
    [Fact]
    public void MenuOpensWithSavedProgressAndSettings()
    {
        // LE_Im counts completed Impossible levels, so 9 makes the next level the tenth; the
        // volumes are stored inverted, so 0.25 and 0.6 come back as 0.75 and 0.4.
        PlayerPrefs.SetInt("LE_Im", 9);
        PlayerPrefs.SetFloat("GP_Vol", 0.25f);
        PlayerPrefs.SetFloat("MU_Vol", 0.6f);
        PlayerPrefs.SetInt("GR_Low", 1);
        PlayerPrefs.SetInt("RI_Las", 2);
        StartGame();
        Assert.Equal("10", T("LevelNo"));
        // With twenty levels, level 10 fills the bar to 10 / 20 = 0.5.
        Assert.Equal(0.5f, Find<Image>("LevelProgress").fillAmount, 3);
        Assert.Equal(200, Money);
        Assert.Equal(0.75f, AudioListener.volume, 3);
        Assert.Equal(0.4f, Find<AudioSource>("Music").volume, 3);
        Assert.Equal("LOW", T("GraphicsLevel"));
        Assert.Equal("Dress_2", M.RiderMat.mainTexture.name);

        // GR_Low is read again on the next start, so clearing it switches the label back to HIGH.
        PlayerPrefs.SetInt("GR_Low", 0);
        Host.Reset();
        StartGame();
        Assert.Equal(200, Money);
        Assert.Equal("HIGH", T("GraphicsLevel"));
    }

    [Fact]
    public void LevelNumberIsPaddedBelowTenAndTheBarFillsToTwenty()
    {
        StartGame();
        // With nothing saved the next level is the first, padded to "01" and filling 1 / 20 = 0.05
        // of the bar.
        Assert.Equal("01", T("LevelNo"));
        Assert.Equal(0.05f, Find<Image>("LevelProgress").fillAmount, 3);
    }

    [Fact]
    public void BackStepsThroughEveryScreenAndWindowsOpen()
    {
        StartGame();
        // StartAnimMenuClosing leaves the main menu for the garage; each Show call below opens one
        // more window, which Back or Escape then closes in reverse order.
        M.StartAnimMenuClosing();
        Assert.True(On("Garage"));
        M.ShowRiderSelection(true);
        Assert.True(On("RiderSelection"));
        M.ShowLevelPrompt(true);
        Assert.True(On("LevelPrompt"));
        M.Back();
        Assert.False(On("LevelPrompt"));
        // Closing the level prompt leaves the camera pitched at 14.5 degrees.
        Assert.Equal(14.5f, Camera.main.transform.localEulerAngles.x, 2);
        M.ShowLevelPrompt(true);
        L.ShowLevels(true);
        Assert.True(On("Levels"));
        // Escape is read in the frame update, so it only acts after Host.Frame; like Back, it
        // closes the level list and leaves the garage open.
        Host.Key(KeyCode.Escape);
        Host.Frame();
        Assert.False(On("Levels"));
        Assert.True(On("Garage"));
        M.Back();
        Assert.True(On("MainMenu"));
        Assert.False(On("Garage"));
        // Back from the main menu opens the exit confirmation instead of quitting; Host.quitting
        // is set only after ConfirmExit.
        M.Back();
        Assert.True(On("Exit"));
        M.CancelExit();
        Assert.False(On("Exit"));

        M.ShowSettings(true);
        M.ShowPP(true);
        M.ShowIAP(true);
        Assert.True(On("Settings") && On("PrivacyPolicy") && On("IAP"));
        Assert.Equal("v" + Application.version, T("Version"));
        M.MoreGames();
        Assert.Equal(M.moreGamesURL, Application.openedURL);
        // The R key deletes the saved money key rather than setting it to 0.
        Host.Key(KeyCode.R);
        Host.Frame();
        Assert.False(PlayerPrefs.HasKey("PL_Money"));
        M.Exit();
        M.ConfirmExit();
        Assert.True(Host.quitting);
    }

    [Fact]
    public void SlidersSetVolumesAndSaveThemInverted()
    {
        StartGame();
        // Each slider applies its value at once and saves 1 minus it: sound 0.3 stores 0.7, and
        // music 0.8 stores 0.2.
        Find<Slider>("SoundSlider").value = 0.3f;
        Find<Slider>("MusicSlider").value = 0.8f;
        Assert.Equal(0.3f, AudioListener.volume, 3);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("GP_Vol"), 3);
        Assert.Equal(0.8f, Find<AudioSource>("Music").volume, 3);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("MU_Vol"), 3);
    }

    [Fact]
    public void CarouselShowsStarsAndLocksAndLoadsTheChosenLevel()
    {
        PlayerPrefs.SetInt("LE_Im", 2);
        // Star keys are zero-based, so ST_Impo0 holds level 1's three stars and ST_Impo1 holds
        // level 2's single star.
        PlayerPrefs.SetInt("ST_Impo0", 3);
        PlayerPrefs.SetInt("ST_Impo1", 1);
        StartGame();
        L.ApplyImpossible();
        L.ShowLevels(true);
        Assert.Equal("StarFilled", Star(3, 1));
        Assert.Equal("StarFilled", Star(1, 2));
        Assert.Equal("StarEmpty", Star(2, 2));
        // A drag from x 1000 to x 600 is held across two frames and released before NextLevel.
        Host.Mouse(true, new Vector3(1000, 500));
        Host.Frame();
        Host.Mouse(true, new Vector3(600, 500));
        Host.Frame();
        Host.Mouse(false, new Vector3(600, 500));
        L.NextLevel();
        Host.Frame();
        Assert.Equal(2, L.currentLevel);
        // With two levels completed, level 3 is open while level 4 stays locked, and its button
        // can't be pressed.
        Assert.False(On("Lock_3"));
        Assert.True(On("Lock_4"));
        L.NextLevel();
        Host.Frame();
        Assert.False(Find<Button>("LevelButton_4").interactable);
        L.PrevLevel();
        // Without ADS_OFF, choosing a level first shows the EarnFree prompt, yet the zero-based
        // index is already saved in currentlevel.
        L.ChooseLevel(2);
        Assert.True(On("EarnFree"));
        Assert.Equal(2, PlayerPrefs.GetInt("currentlevel"));
        // No loads the scene of the mode applied at that moment, Racing, even though Impossible
        // was active when the level was chosen.
        L.ApplyRacing();
        L.No();
        Host.Frame();
        Assert.Equal("Racing", SceneManager.GetActiveScene().name);

        // With ADS_OFF set, ChooseLevel skips the prompt and loads Challenge on the next frame;
        // the two frames let the reloaded menu start first.
        PlayerPrefs.SetInt("ADS_OFF", 1);
        SceneManager.LoadScene("Menu");
        Host.Frames(2);
        L.ApplyChallenge();
        L.ChooseLevel(1);
        Host.Frame();
        Assert.Equal("Challenge", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EachModeHasItsOwnStarsAndLevelCount()
    {
        // Stars are kept per mode, so Impossible's level 1 stars don't appear in Challenge, where
        // ST_Chal1 fills two stars of level 2.
        PlayerPrefs.SetInt("ST_Impo0", 3);
        PlayerPrefs.SetInt("LE_Ch", 1);
        PlayerPrefs.SetInt("ST_Chal1", 2);
        PlayerPrefs.SetInt("LE_Ra", 1);
        PlayerPrefs.SetInt("ST_Race0", 1);
        StartGame();
        L.ApplyImpossible();
        for (int i = 0; i < 12; i++) L.NextLevel();
        L.ApplyChallenge();
        // Challenge's last level sits at index 9, and twelve more NextLevel calls don't move the
        // carousel past it.
        Assert.Equal(9, L.currentLevel);
        Assert.Equal("StarEmpty", Star(1, 1));
        Assert.Equal("StarFilled", Star(2, 2));
        Assert.Equal("StarEmpty", Star(3, 2));
        for (int i = 0; i < 12; i++) L.NextLevel();
        Assert.Equal(9, L.currentLevel);
        L.ApplyRacing();
        Assert.Equal("StarFilled", Star(3, 1));
    }

    [Fact]
    public void UnlockAllLevelsOpensTheModeOnlyWhenPaid()
    {
        StartGame();
        L.ApplyChallenge();
        L.ShowLevels(true);
        for (int i = 0; i < 9; i++) L.NextLevel();
        // With the store's default answer the purchase fails with a dialogue and level 10 stays
        // locked; setting answerPaid makes the next attempt succeed.
        L.IAP_Unlock_All_Levels();
        Host.Frame();
        Assert.Equal("Purchase Failed", T("DialogueTitle"));
        Assert.True(On("Lock_10"));

        BillingStore.answerPaid = true;
        L.IAP_Unlock_All_Levels();
        Host.Frame();
        Assert.False(On("Lock_10"));
        Assert.True(Find<Button>("LevelButton_10").interactable);
        // The purchase unlocks Challenge only; Impossible's completed count stays 0.
        Assert.Equal(0, PlayerPrefs.GetInt("LE_Im"));
    }

    [Fact]
    public void StatsAndBonusWindows()
    {
        StartGame();
        M.ShowStats(true);
        // With no races recorded, the win percentage shows "-" instead of a number.
        Assert.Equal("-", T("WinPercent"));
        PlayerPrefs.SetInt("STAT_Rac", 8);
        PlayerPrefs.SetInt("STAT_Won", 3);
        PlayerPrefs.SetInt("STAT_Cra", 5);
        M.ShowStats(true);
        // 3 wins out of 8 races gives 3 / 8 = 37.50%, shown with two decimals.
        Assert.Equal("8 3 37.50% 5", T("GamesPlayed") + " " + T("GamesWon") + " " + T("WinPercent") + " " + T("Crashes"));

        M.ShowBonusScreen(true);
        Assert.Equal("GameIcon_1", Find<Image>("GameIcon").sprite.name);
        // The two social links together raise the money from 200 to 2200.
        M.OpenFBURL();
        M.OpenYTURL();
        Assert.Equal(2200, Money);
        for (int i = 1; i <= 4; i++)
        {
            M.OpenGameURL();
            // The first two calls open gameURLs 0 and 1, and the third and fourth both open
            // gameURLs 2.
            Assert.Equal(M.gameURLs[i < 3 ? i - 1 : 2], Application.openedURL);
        }
        Assert.False(On("Bonus"));
        // After the four calls the window is closed, the money has grown by 20000, and the next
        // icon shown is GameIcon_3.
        Assert.Equal(22200, Money);
        M.ShowBonusScreen(true);
        Assert.Equal("GameIcon_3", Find<Image>("GameIcon").sprite.name);
    }

    [Fact]
    public void TiltShiftsTheMenuLayersByDepth()
    {
        StartGame();
        // The tilt is held for 120 frames so the layers settle, each at a different x offset.
        Host.Tilt(new Vector3(1, 0.4f, 0.5f));
        Host.Frames(120);
        Assert.Equal("(-0.50, 0.00, 30.25)", Find("LastLayer").transform.position.ToString());
        Assert.Equal("(-1.00, 0.00, 20.50)", Find("MidLayer").transform.position.ToString());
        Assert.Equal("(-0.20, 0.00, 0.10)", Find("Canvas").transform.position.ToString());
    }
}
