/*
 * Holds user-facing text: two headings, for errors and thanks, and five purchase result lines, one
 * for each purchase action in GameAction.
 */
using UnityEngine;

internal struct MessageText {
    public  static  string Error = "OPPS!";
    public  static  string ThankYou = "THANK YOU!";

    public  static  string Purchased50Lives = "You have more 50 lives";
    public  static  string PurchasedSingleAvatar = "Your selected avatar has been actived";
    public  static  string PurchasedAdsRemoving = "Ads was removed";
    public  static  string PurchasedAvatarAds = "You have actived all avatars and removed ADS";
    public  static  string Purchased24hInfinite = "You have 24h unlimited playing";
}
