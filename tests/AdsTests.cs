/*
 * Checks how the ad manager, the ironSource starter and the menu respond to the player's ad
 * consent, to the ADS_OFF preference and to a shown ad closing. Each test starts the game, calls
 * the managers' public methods, and reads the ad objects' state and the ad counters. The consent
 * codes used behave consistently: before any choice, and after 2, the requests stay
 * non-personalised; 0 allows personalised ones.
 */
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Each of the three interstitials must already hold a loaded ad whose request carries the
    /// given npa extra: "1" asks for non-personalised ads and "0" allows personalised ones.
    /// </summary>
    static void AssertConsent(adMobManager admob, string npa)
    {
        foreach (InterstitialAd ad in new[] { admob.interstitialPlay, admob.interstitialLevels, admob.interstitialExit })
        {
            Assert.True(ad.IsLoaded());
            Assert.Equal(npa, ad.request.extras["npa"]);
        }
    }

    [Fact]
    public void ConsentPromptAndChoiceReachTheAdRequests()
    {
        // Cleared first, so the Null check below shows that this start did not give ironSource a
        // key before the player chose.
        IronSource.Agent.appKey = null;
        StartGame();
        adMobManager admob = Find<adMobManager>("AdMob");
        Assert.True(Find("Consent").activeSelf);
        // Before the player chooses, the requests are not personalised and ironSource waits.
        AssertConsent(admob, "1");
        Assert.Null(IronSource.Agent.appKey);

        // A choice of 2 keeps the requests at "1" and a choice of 0 switches them to "0"; either
        // choice also stores 1 under myconcent.
        admob.SetGameConsent(2);
        AssertConsent(admob, "1");
        admob.SetGameConsent(0);
        AssertConsent(admob, "0");
        Assert.Equal(1, PlayerPrefs.GetInt("myconcent"));

        // Next launch after a refusal: no prompt, the requests at start carry the refusal, and
        // ironSource starts with it.
        admob.SetGameConsent(2);
        // The ironSource starter gets the same refusal, and only then receives its app key.
        Find<MyAppStart>("IronSource").SetGameConsent(2);
        Assert.NotNull(IronSource.Agent.appKey);
        // The second start has to find the stored choice, so the reset leaves PlayerPrefs in place
        // and the missing prompt comes from them.
        Host.Reset();
        IronSource.Agent.appKey = null;
        StartGame();
        Assert.False(Find("Consent").activeSelf);
        AssertConsent(Find<adMobManager>("AdMob"), "1");
        Assert.NotNull(IronSource.Agent.appKey);
    }

    [Fact]
    public void AdsOffKeepsEveryAdNetworkQuiet()
    {
        // Forced false, so the check further down shows that no call asked ironSource for an ad;
        // the shown counts taken above are baselines.
        IronSource.Agent.interstitialReady = false;
        int chartboostShown = Chartboost.interstitialsShown, ironSourceShown = IronSource.Agent.interstitialsShown;
        PlayerPrefs.SetInt("ADS_OFF", 1);
        StartGame();
        adMobManager admob = Find<adMobManager>("AdMob");
        Menu_Button_Manager menu = Find<Menu_Button_Manager>("Menu");

        admob.ShowInterAdPlay();
        admob.ShowInterAdLevelCompletion();
        admob.ShowInterAdExit();
        admob.SetGameConsent(2);
        Find<MyAppStart>("IronSource").SetGameConsent(2);
        // With ADS_OFF no interstitial object is created at all, whatever was called above.
        Assert.Null(admob.interstitialPlay);
        Assert.Null(admob.interstitialLevels);
        Assert.Null(admob.interstitialExit);
        menu.StartAnimMenuClosing();
        // Exit is called twice because the first call loads ironSource's ad and the second shows
        // it, as the second half below confirms.
        menu.Exit();
        menu.Exit();
        Assert.Equal(chartboostShown, Chartboost.interstitialsShown);
        Assert.False(IronSource.Agent.interstitialReady);
        Assert.Equal(ironSourceShown, IronSource.Agent.interstitialsShown);

        // Without ADS_OFF the same buttons show Chartboost's ad, and ask ironSource for one, then show it.
        PlayerPrefs.SetInt("ADS_OFF", 0);
        menu.StartAnimMenuClosing();
        Assert.Equal(chartboostShown + 1, Chartboost.interstitialsShown);
        menu.Exit();
        Assert.True(IronSource.Agent.interstitialReady);
        menu.Exit();
        Assert.Equal(ironSourceShown + 1, IronSource.Agent.interstitialsShown);
    }

    [Fact]
    public void ShownAdIsRequestedAgainAfterItCloses()
    {
        StartGame();
        adMobManager admob = Find<adMobManager>("AdMob");
        // Kept before showing, since after a close the manager's fields must again hold loaded
        // ads.
        InterstitialAd play = admob.interstitialPlay, levels = admob.interstitialLevels, exit = admob.interstitialExit;

        admob.ShowInterAdPlay();
        admob.ShowInterAdLevelCompletion();
        admob.ShowInterAdExit();
        // Showing uses up each ad, so none of them is loaded until it is closed.
        Assert.False(play.IsLoaded() || levels.IsLoaded() || exit.IsLoaded());
        play.Close();
        levels.Close();
        exit.Close();
        // Each slot reloads its own ad unit, and the reloaded request keeps the pre-choice npa
        // "1".
        Assert.Equal("interstitial-play", admob.interstitialPlay.adUnitId);
        Assert.Equal("interstitial-finish", admob.interstitialLevels.adUnitId);
        Assert.Equal("interstitial-exit", admob.interstitialExit.adUnitId);
        AssertConsent(admob, "1");
    }
}
