/*
 * Tests lives, purchases and ads through the live store, the configuration and the ad manager.
 * Purchases succeed only after AppStore.ApproveNextPurchase. Reward videos take their result from
 * Advertisement.nextResult, which TestGame sets to Finished before each test. Message reads the
 * text of a shown popup. InterstitialsIn counts Video_Play events after a run of deaths, each
 * death in a freshly loaded level.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

public class StoreTests : TestGame
{
    static Configuration Config => Configuration.instance;
    static LiveStore Store => LiveStore.instance;

    static string Message()
    {
        // Joins title and message with ": " so a test can compare one string or check its start.
        MessagePopup popup = UnityEngine.Object.FindObjectsOfType<MessagePopup>().Last();
        return popup.titleText.text + ": " + popup.messageText.text;
    }

    static int InterstitialsIn(int deaths)
    {
        for (int i = 0; i < deaths; i++)
        {
            Level();
            HitTrap();
        }
        Engine.Frame();
        // The count covers every Video_Play since the constructor cleared the events, so
        // successive calls add up.
        return Analytics.events.Count(e => e.name == "Video_Play");
    }

    [Fact]
    public void TheLifeBarGivesLivesOverTimeAndOnResume()
    {
        // A fresh save shows 15 lives.
        Assert.Equal("15", GameObject.Find("LifeText").GetComponent<Text>().text);
        Config.ReduceLife();
        // Setting the timer to 0.5 makes the refill due within the 0.6 seconds that follow,
        // bringing 14 back to 15.
        Config.timer = 0.5f;
        Engine.Run(0.6f);
        Assert.Equal(15, Config.life);

        PlayerPrefs.SetInt(Configuration.stringLife, 10);
        PlayerPrefs.SetString(Configuration.exit_date_time, DateTime.Now.AddSeconds(-650).ToString());
        PlayerPrefs.SetFloat(Configuration.stringTimer, 300);
        // Resuming reads the saved life, exit time and timer. Being away 650 seconds with 300 left
        // on the timer turns 10 saved lives into 12.
        Config.OnApplicationPause(false);
        Engine.Frame();
        Assert.Equal("12", GameObject.Find("LifeText").GetComponent<Text>().text);
    }

    [Fact]
    public void ADeathTakesALifeNeverBelowZeroAndNoneWhileUnlimited()
    {
        Config.life = 0;
        // A death at 0 lives leaves 0, not -1.
        Config.ReduceLife();
        Assert.Equal(0, Config.life);

        Config.life = 5;
        AppStore.ApproveNextPurchase();
        Store.iap.Buy24hInfinite();
        // While the 24-hour unlimited period runs, a death keeps all 5 lives.
        Config.ReduceLife();
        Assert.Equal(5, Config.life);
    }

    [Fact]
    public void TheRewardVideoGivesTenLivesAndClosesTheStore()
    {
        Store.Get10Lives();
        // The reward is granted a frame later, so the count is still 15 right after the call.
        Assert.Equal(15, Config.life);
        Engine.Frame();

        Assert.Equal(25, Config.life);
        Assert.Null(GameObject.Find("LiveStore"));
    }

    [Fact]
    public void AnUnpaidPurchaseGrantsNothing()
    {
        // No purchase was approved, so each fails: no lives, no unlimited period, ads still on, an
        // error popup and no Buy event.
        Store.Buy50Lives();
        Store.Buy24hInfinite();
        Store.BuyAdsRemoving();

        Assert.Equal(15, Config.life);
        Assert.False(Config.CheckIs24hInfinite());
        Assert.Equal(0, Config.isNoAds);
        Assert.StartsWith(MessageText.Error, Message());
        Assert.DoesNotContain(Analytics.events, e => e.name.StartsWith("Buy"));
    }

    [Fact]
    public void APaidPurchaseGivesTheGoods()
    {
        // Each paid purchase needs its own approval here.
        AppStore.ApproveNextPurchase();
        Store.Buy50Lives();
        Assert.Equal(65, Config.life);
        Assert.Equal(MessageText.ThankYou + ": " + MessageText.Purchased50Lives, Message());
        Assert.Contains(Analytics.events, e => e.name == GameAction.Buy_50_Lifes);

        AppStore.ApproveNextPurchase();
        Store.BuyAdsRemoving();
        // With ads removed, 20 deaths give no interstitial.
        Assert.Equal(0, InterstitialsIn(20));
    }

    [Fact]
    public void TwentyFourHoursAreAddedToAnActivePeriod()
    {
        AppStore.ApproveNextPurchase();
        Store.Buy24hInfinite();
        AppStore.ApproveNextPurchase();
        Store.Buy24hInfinite();

        // The second purchase adds to the end of the first, so the period ends about two days from
        // now.
        Assert.Equal(DateTime.Now.AddDays(2), Config.infiniteEndDate, TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void AnInterstitialComesAfterTenToFourteenDeaths()
    {
        // The first call stays one death short of numberOfDieToAds and shows no ad. The second
        // adds five more deaths, and one Video_Play in total means exactly one interstitial in
        // that span.
        Assert.Equal(0, InterstitialsIn(Config.numberOfDieToAds - 1));
        Assert.Equal(1, InterstitialsIn(5));
    }

    [Fact]
    public void ASkippedOrMissingRewardVideoGivesNothing()
    {
        // A skipped video grants no lives and shows an error.
        Advertisement.nextResult = ShowResult.Skipped;
        Store.Get10Lives();
        Engine.Frame();
        Assert.Equal(15, Config.life);
        Assert.StartsWith(MessageText.Error, Message());

        // When no video is ready, the attempt is still logged and the popup gives the reason.
        Advertisement.ready = false;
        AdsManager.instance.ShowRewardAds(VideoAdsReward.Plus10Lives);
        Assert.Contains(Analytics.events, e => e.name == "Video_Attempt");
        Assert.Equal(MessageText.Error + ": Rewarded Video is not available", Message());
    }

    [Fact]
    public void TheAvatarVideoActivatesTheSelectedAvatar()
    {
        HomeManager.instance.ShowMainCanvas();
        // The video unlock comes through a sent message. One frame later the panel shows
        // Activated, the home avatar uses sprite 1, and the saves list avatar 0 as activated.
        GameObject.Find("AvatarPanel").SendMessage("UnlockByVideo");
        Engine.Frame();

        Assert.Equal("Activated", GameObject.Find("Activated").GetComponent<Text>().text);
        Assert.Equal("1", GameObject.Find("Avatar").GetComponent<Image>().sprite.name);
        Assert.Equal("0,", PlayerPrefs.GetString(Configuration.activated_avatars));
        // In the level, the player's sprite takes on the activated avatar's size.
        Level();
        Assert.Equal(0.5f, Player.GetComponent<SpriteRenderer>().sprite.bounds.size.x);
    }

    [Fact]
    public void AMessagePopupShowsBothTextsAndCloses()
    {
        Helper.OpenMessagePopup("Title text", "Message text");
        Assert.Equal("Title text: Message text", Message());

        GameObject.Find("MessagePopup").SendMessage("Close");
        // Closing takes effect within 0.4 seconds.
        Engine.Run(0.4f);
        Assert.Null(GameObject.Find("MessagePopup"));
    }
}
