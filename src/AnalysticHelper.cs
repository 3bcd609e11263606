/*
 * Static wrappers that send Unity Analytics custom events. Event names come from GameAction for
 * purchases, menu actions and the video steps, and the video events carry the ad kind as a "Type"
 * parameter.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public class AnalysticHelper
{
    /// <summary>
    /// Builds the event "Level" + level with the type as a key set to 1. For example, Level(3,
    /// "Win", 2) sends "Level3" with {Win: 1, Stars: 2}. A stars value of 0 or less leaves Stars
    /// out.
    /// </summary>
    public static void Level(int level, string type, int stars = 0)
    {
        Dictionary<string, object> param = new Dictionary<string, object>() {
                    { type, 1 },
                };

        if (stars > 0)
            param.Add("Stars", stars);
        
        Analytics.CustomEvent("Level" + level.ToString(), param);
    }
    
    public static void BuySingleAvatar(int avatarID)
    {
        Analytics.CustomEvent(GameAction.Buy_Single_Avatar, new Dictionary <string, object>() {
                    { "AvatarId", avatarID },
                });
    }

    public static void Buy50Lifes()
    {
        Analytics.CustomEvent(GameAction.Buy_50_Lifes);
    }

    public static void Buy24hInfinity()
    {
        Analytics.CustomEvent(GameAction.Buy_24h_Infinity);
    }

    public static void Buy24hRemoveAds()
    {
        Analytics.CustomEvent(GameAction.Buy_Remove_Ads);
    }

    public static void BuyAll()
    {
        Analytics.CustomEvent(GameAction.Buy_All);
    }

    public static void RateUs()
    {
        Analytics.CustomEvent(GameAction.Rate_Us);
    }

    public static void AboutUs()
    {
        Analytics.CustomEvent(GameAction.About_Us);
    }
    /// <summary>
    /// AdsManager calls VideoAttempt, VideoPlay and VideoFinish in that order, passing the
    /// VideoAdsReward name as Type.
    /// </summary>
    public static void VideoAttempt(string type)
    {
        Analytics.CustomEvent(GameAction.Video_Attempt, new Dictionary<string, object>() {
                    { "Type", type },
                });
    }
    public static void VideoPlay(string type)
    {
        Analytics.CustomEvent(GameAction.Video_Play, new Dictionary<string, object>() {
                    { "Type", type },
                });
    }
    public static void VideoFinish(string type)
    {
        Analytics.CustomEvent(GameAction.Video_Finish, new Dictionary<string, object>() {
                    { "Type", type },
                });
    }
}
