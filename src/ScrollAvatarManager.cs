using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The avatar panel: the selected avatar's picture and whether it is activated.
/// </summary>
public class ScrollAvatarManager : MonoBehaviour
{
    public Image avatarImage;
    public Text activatedText;

    public void UpdateUI(bool activated)
    {
        avatarImage.sprite = Configuration.instance.GetAvatar(CoreData.instance.GetPlayerAvatar(), 0);
        activatedText.text = activated ? "Activated" : "Watch a video to activate";
    }

    public void UnlockByVideo()
    {
        SoundManager.instance.PlayGameButton();
        AdsManager.instance.ShowRewardAds(VideoAdsReward.UnlockAvatar);
    }
}
