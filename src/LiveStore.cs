/*
 * Store popup for lives: each button plays a click. It then either shows a reward video for ten
 * lives, or starts a purchase through the InAppPurchaser and closes the popup at once.
 */
using UnityEngine;

public class LiveStore : MonoBehaviour {

	public InAppPurchaser iap;
	public PopupController pc;
	public static LiveStore instance;

	void Awake(){
		instance = this;
	}

	public void Get10Lives() {
		SoundManager.instance.PlayGameButton ();

		// Unlike the purchase buttons, this one leaves the popup open.
		AdsManager.instance.ShowRewardAds (VideoAdsReward.Plus10Lives);
	}

	public void Buy50Lives() {
		SoundManager.instance.PlayGameButton ();

		iap.Buy50Lives ();
		pc.CloseImediate ();
	}

	public void Buy24hInfinite() {
		SoundManager.instance.PlayGameButton ();

		iap.Buy24hInfinite ();
		pc.CloseImediate ();
	}

	public void BuyAdsRemoving() {
		SoundManager.instance.PlayGameButton ();

		iap.BuyAdsRemoving ();
		pc.CloseImediate ();
	}
}
