/*
 * Holds named string constants for game actions, each value spelled exactly like its field name;
 * there are no instance members, so code reads them through the type name, grouped as game flow,
 * video, and purchase actions.
 */
using UnityEngine;

internal struct GameAction {

    public static string Start = "Start";
    public static string Play = "Play";
    public static string Replay = "Replay";
    public static string Continue_CheckPoint = "Continue_CheckPoint";
    public static string Finish = "Finish";
    public static string Quit = "Quit";
    public static string Rate_Us = "Rate_Us";
    public static string About_Us = "About_Us";

    public static string Video_Attempt = "Video_Attempt";
    public static string Video_Play = "Video_Play";
    public static string Video_Finish = "Video_Finish";

    /// <summary>
    /// Each purchase action here has a matching result message in MessageText.
    /// </summary>
    public static string Buy_24h_Infinity = "Buy_24h_Infinity";
    public static string Buy_Remove_Ads = "Buy_Remove_Ads";
    public static string Buy_50_Lifes = "Buy_50_Lifes";
    public static string Buy_Single_Avatar = "Buy_Single_Avatar";
    public static string Buy_All = "Buy_All";

}
