/*
 * Shows Unity Ads videos. Rewarded videos grant a reward picked by the caller, and interstitial
 * videos play after a randomized number of RequestInterstitialVideo calls unless the player has
 * bought no-ads. Each show path logs attempt, play and finish events through AnalysticHelper. The
 * rewarded path stores the requested reward in rewardType, and HandleShowResult applies it when
 * the ad finishes by calling the Configuration, LiveStore, CoreData, HomeManager, CheckPoint or
 * GameManager singletons. Awake sets the static instance and initializes the ads SDK if it is not
 * yet initialized.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    /// <summary>
    /// Number of interstitial requests counted in the current cycle; it goes back to 0 when an
    /// interstitial is shown.
    /// </summary>
    int count;
    /// <summary>
    /// Extra 0 to 4 added to Configuration.numberOfDieToAds, so the interstitial threshold changes
    /// from cycle to cycle.
    /// </summary>
    int random;
    bool videoReady;
    /// <summary>
    /// Reward that HandleShowResult applies; each ready ShowRewardAds call overwrites it.
    /// </summary>
    VideoAdsReward rewardType = VideoAdsReward.Plus10Lives;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize("YOUR_GAME_ID", false);
        }

        // Random.Range with int arguments excludes the upper bound, so this gives 0 to 4.
        random = Random.Range(0, 5);
    }

    public void ShowRewardAds(VideoAdsReward type)
    {
        AnalysticHelper.VideoAttempt(type.ToString());
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);

            // The result callback reads this to choose which reward to grant.
            rewardType = type;
            AnalysticHelper.VideoPlay(type.ToString());
        }
        else
        {
            Helper.OpenMessagePopup(MessageText.Error, "Rewarded Video is not available");
        }
    }

    public void RequestInterstitialVideo()
    {
        if (Configuration.instance.isNoAds == 0)
        {
            // The first request of each cycle checks whether the "video" placement is ready.
            if (count == 0)
            {
                //Call to prepare video
                PrepareVideo();
            }

            count += 1;

            // Example: with numberOfDieToAds 10 and random 3, the ad shows on the 13th call, then
            // count returns to 0 and a new offset is drawn for the next cycle.
            if (count == Configuration.instance.numberOfDieToAds + random)
            {
                count = 0;
                random = Random.Range(0, 5);

                ShowInterstitialVideo();
            }
        }
    }
    
    public void PrepareVideo()
    {
        if (Advertisement.IsReady("video"))
        {
            videoReady = true;
        }
    }

    public void ShowInterstitialVideo()
    {
        AnalysticHelper.VideoAttempt(VideoAdsReward.Normal.ToString());
        // A ready flag from PrepareVideo lets the show go ahead; otherwise readiness is checked
        // again here.
        if (videoReady || Advertisement.IsReady("video"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleInterstitialVideoResult };
            Advertisement.Show("video", options);

            AnalysticHelper.VideoPlay(VideoAdsReward.Normal.ToString());
            // Cleared so the next cycle needs a new readiness check.
            videoReady = false;
        }
    }

    /// <summary>
    /// Grants the stored reward only on Finished; a skipped or failed show logs a message and opens
    /// an error popup without granting anything.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        string msg = string.Empty;
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                AnalysticHelper.VideoFinish(rewardType.ToString()); 

                switch (rewardType)
                {
                    case VideoAdsReward.Plus10Lives:
                        //Watch video completely
                        Configuration.instance.AddLives(10);

                        // Closes the life store panel immediately after the 10 lives are added.
                        LiveStore.instance.pc.CloseImediate();
                        break;
                    case VideoAdsReward.UnlockAvatar:
                        //Unlock Avatar
                        CoreData.instance.ActivedAvatar();

                        HomeManager.instance.scrollAvatarManager.UpdateUI(true);
                        break;
                    case VideoAdsReward.ReplayCheckPoint:
                        //Close Check point
                        CheckPoint.instance.pc.CloseImediate();

                        //Drag camera back to 0
                        Vector3 tempVect = Camera.main.transform.position;
                        // Setting x to 0 before StartGame(true) moves the camera back to the level
                        // start and keeps its y and z.
                        tempVect.x = 0;
                        Camera.main.transform.position = tempVect;

                        // Restart Game
                        GameManager.instance.StartGame(true);
                        break; 
                };
                
                break;
            case ShowResult.Skipped:
                msg = "The ad was skipped before reaching the end.";
                Debug.Log(msg);
                Helper.OpenMessagePopup(MessageText.Error, msg);
                break;
            case ShowResult.Failed:
                msg = "The ad failed to be shown.";
                Debug.LogError(msg);
                Helper.OpenMessagePopup(MessageText.Error, msg);
                break;
        }
    }

    /// <summary>
    /// Only a finished interstitial is logged; other results are ignored.
    /// </summary>
    private void HandleInterstitialVideoResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                AnalysticHelper.VideoFinish(VideoAdsReward.Normal.ToString());
                //Watch video completely
                break;
        }
    }
}
