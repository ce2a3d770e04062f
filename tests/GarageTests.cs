/*
 * Opens the menu's garage with a chosen amount of money and checks bike browsing and buying, the
 * three upgrades, respray, swiping the shown bike and buying rider skins. Everything goes through
 * the menu buttons' public methods. Results are read back from PlayerPrefs (money, unlock flags
 * and each bike's three-digit upgrade string) and from the text and visibility of named objects.
 */
using Garage_Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The garage and rider selection of the menu scene, opened as the garage button opens them.
public class GarageTests : MenuTest
{
    static Garage_Manager_Button B { get { return Find<Garage_Manager_Button>("Menu"); } }

    static void OpenGarage(int money = 0)
    {
        // Stored 200 below the wanted sum: every balance below assumes the start adds 200, so
        // 25000 is stored as 24800.
        PlayerPrefs.SetInt("PL_Money", money - 200);
        StartGame();
        M.StartAnimMenuClosing();
    }

    static Material Paint(int bike) { return Find<Garage_Manager_BikeStats>("GarageBike_" + bike).Info.mainColorMat; }

    [Fact]
    public void BikesWrapAndLockedOnesAreBought()
    {
        OpenGarage(25000);
        // Going back from the first bike wraps round to the last, GarageBike_3.
        B.PrevBike();
        Host.Frame();
        Assert.True(On("GarageBike_3"));
        Assert.Equal("SPECTRA", T("BikeName"));
        Assert.True(On("BuyBike"));
        Assert.Equal("90000", T("BikePrice"));
        // 25000 is short of 90000, so only the Can't Buy dialogue appears and UL_R1 stays 0.
        B.PurhaseBike();
        Assert.Equal("Can't Buy", T("DialogueTitle"));
        Assert.Equal(0, PlayerPrefs.GetInt("UL_R1"));
        // Two steps forward wrap past the end to PANZER at 20000; buying it sets UL_SC and leaves
        // 25000 - 20000 = 5000.
        B.NextBike();
        B.NextBike();
        Host.Frame();
        Assert.Equal("PANZER", T("BikeName"));
        Assert.Equal("20000", T("BikePrice"));
        B.PurhaseBike();
        Host.Frame();
        Assert.False(On("BuyBike"));
        Assert.Equal(1, PlayerPrefs.GetInt("UL_SC"));
        Assert.Equal(5000, Money);
    }

    [Fact]
    public void SwipeTurnsTheShownBike()
    {
        OpenGarage();
        Transform bike = Find("GarageBike_0").transform;
        float before = bike.localEulerAngles.y;
        Host.Mouse(true, new Vector3(500, 300));
        Host.Frames(30);
        Host.Mouse(true, new Vector3(600, 300));
        Host.Frame();
        Host.Mouse(false, new Vector3(600, 300));
        Host.Frames(60);
        Assert.InRange(Mathf.DeltaAngle(before, bike.localEulerAngles.y), -120f, -60f);
    }

    [Fact]
    public void UpgradesRaiseTheConfigDigitsUpToThree()
    {
        OpenGarage(10000);
        B.UpgradeEngine();
        B.UpgradeEngine();
        B.UpgradeBrakes();
        B.UpgradeHandling();
        // Each upgrade raises one digit of EN_Con, in the order engine, brakes, handling: two
        // engine, one brake and one handling upgrade give "112" and cost 2500 in all, and the
        // engine bar shows level 2 of 3.
        Assert.Equal("112", PlayerPrefs.GetString("EN_Con"));
        Assert.Equal(7500, Money);
        Assert.Equal("$1500", T("EngineCost"));
        Assert.Equal(2 / 3f, Find<Image>("EngineLevel").fillAmount, 3);
        // The third engine level costs 1500 and leaves 6000; the fourth upgrade is refused with
        // Limit Reached! and no second button.
        B.UpgradeEngine();
        B.UpgradeEngine();
        Assert.Equal("Limit Reached!", T("DialogueTitle"));
        Assert.False(On("SecondButton"));
        Assert.Equal("113", PlayerPrefs.GetString("EN_Con"));
        Assert.Equal(6000, Money);
    }

    [Fact]
    public void LockedBikeAndShortMoneyOnlyShowADialogue()
    {
        // 20699 buys the 20000 bike and leaves 699, one short of the first handling upgrade at
        // 700.
        OpenGarage(20699);
        // Upgrades on a locked bike are refused and leave its config at "000".
        B.NextBike();
        B.UpgradeBrakes();
        Assert.Equal("Purchase First!", T("DialogueTitle"));
        Assert.Equal("000", PlayerPrefs.GetString("SC_Con"));
        B.PurhaseBike();
        B.UpgradeHandling();
        Assert.Equal("Can't Buy", T("DialogueTitle"));
        Assert.True(On("SecondButton"));
        Assert.Equal(699, Money);
        // With exactly 700 the upgrade goes through and the next handling level costs $1400; the
        // first bike's EN_Con is untouched.
        PlayerPrefs.SetInt("PL_Money", 700);
        B.UpgradeHandling();
        Assert.Equal("100", PlayerPrefs.GetString("SC_Con"));
        Assert.Equal("$1400", T("HandlingCost"));
        Assert.Equal("000", PlayerPrefs.GetString("EN_Con"));
    }

    [Fact]
    public void ResprayRecoloursTheBike()
    {
        OpenGarage();
        B.ShowResprayUI(true);
        Assert.True(On("Respray"));
        // The slider sets red to 0.5 while green and blue keep the 0.1 of the starting paint; the
        // label shows red as a percentage.
        Find<Slider>("RedSlider").value = 0.5f;
        Assert.Equal("RGBA(0.500, 0.100, 0.100, 1.000)", Paint(0).color.ToString());
        Assert.Equal("50%", T("RedAmount"));
        // Hex 80 is 128, and 128 / 255 gives 0.502 for blue.
        B.SetColor("#00FF80");
        Assert.Equal("RGBA(0.000, 1.000, 0.502, 1.000)", Paint(0).color.ToString());
        // Randomize blends to a new colour over about 32 frames with its button disabled; once the
        // colour stops changing, the button is enabled again.
        B.RandomizeColor();
        Host.Frame();
        Assert.NotEqual("RGBA(0.000, 1.000, 0.502, 1.000)", Paint(0).color.ToString());
        Assert.False(Find<Button>("Randomize").interactable);
        Host.Frames(32);
        Color settled = Paint(0).color;
        Host.Frames(5);
        Assert.Equal(settled, Paint(0).color);
        Assert.True(Find<Button>("Randomize").interactable);
    }

    [Fact]
    public void NextBikeShowsItsOwnPaintOnTheSliders()
    {
        OpenGarage();
        // The blue paint stays on bike 0: the next bike's own paint has red 0.8, and the slider
        // follows it.
        B.SetColor("#0000FF");
        B.NextBike();
        Assert.Equal(0.8f, Find<Slider>("RedSlider").value, 3);
    }

    [Fact]
    public void RiderSkinsWrapAndAreBought()
    {
        OpenGarage(1500);
        M.ShowRiderSelection(true);
        // Skins wrap both ways: back from Dress_0 gives Dress_4, and forward again gives Dress_0,
        // which needs no buying.
        M.PrevRiderSkin();
        Assert.Equal("Dress_4", M.RiderMat.mainTexture.name);
        M.NextRiderSkin();
        Host.Frame();
        Assert.Equal("Dress_0", M.RiderMat.mainTexture.name);
        Assert.False(On("BuyRider"));
        M.NextRiderSkin();
        M.NextRiderSkin();
        Host.Frame();
        Assert.True(On("BuyRider"));
        Assert.Equal("2000", T("RiderCost"));
        // 1500 cannot pay 2000 for skin 2; skin 1 is bought instead, setting RI_1 and leaving 500,
        // so it cost 1000.
        M.BuyRider();
        Assert.Equal("Can't Buy", T("DialogueTitle"));
        Assert.Equal(0, PlayerPrefs.GetInt("RI_2"));
        M.PrevRiderSkin();
        M.BuyRider();
        Host.Frame();
        Assert.False(On("BuyRider"));
        Assert.Equal(1, PlayerPrefs.GetInt("RI_1"));
        Assert.Equal(500, Money);
    }
}
