/*
 * Runs the checkpoint popup: one bar fills to the checkpoint's share of the level and another to
 * the current score, a marker moves along the bar to the checkpoint, and buttons offer to
 * continue, give up or watch a video. Start zeroes both bars and starts a coroutine that sets
 * their targets 0.3 seconds later. Update then grows each bar toward its target, and the button
 * handlers pass the outcome to the PopupController, GameManager or AdsManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CheckPoint : MonoBehaviour {

	public Image checkpointBar;
	public Image doneBar;
	private float fillAmountCheckpoint;
	private float fillAmountDone;

	public RectTransform rectTrans;
	public PopupController pc;
	public static CheckPoint instance;

	void Awake(){
		instance = this;
	}

	void Start () {
		StartCoroutine (UpdateEffect (0.3f));
		checkpointBar.fillAmount = 0.0f;
		doneBar.fillAmount = 0.0f;

		Vector3 localPosition = rectTrans.localPosition;
		// The marker moves along a 450-unit track scaled by the percent, so a checkpoint at 40
		// percent moves it 180 units right of where it was placed.
		localPosition.x += GameManager.instance.CheckPointPercent () / 100f * 450f;
		rectTrans.localPosition = localPosition;

		// Once the replay count equals the free limit, the yes and no buttons are hidden and only
		// the video button is offered.
		if (GameManager.instance.GetReplayCount () == RemoteVariables.FreeContinues) {
			transform.Find ("ButtonYes").gameObject.SetActive (false);
			transform.Find ("ButtonNo").gameObject.SetActive (false);
			transform.Find ("ButtonVideo").gameObject.SetActive (true);
		}

		pc.needToResume = false;
	}

	IEnumerator UpdateEffect(float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		fillAmountCheckpoint = GameManager.instance.CheckPointPercent () / 100f;
		fillAmountDone = GameManager.instance.GetScore ();
	}

	void Update () {
		// Each bar grows by one full length per second, so a half-full target takes about half a
		// second. Both targets stay zero until the coroutine has run.
		if (checkpointBar.fillAmount < fillAmountCheckpoint) {
			checkpointBar.fillAmount += Time.deltaTime;
		}

		if (doneBar.fillAmount < fillAmountDone) {
			doneBar.fillAmount += Time.deltaTime;
		}
	}

	public void ConfirmYes() {
		SoundManager.instance.PlayGameButton ();
		AnalysticHelper.Level (Configuration.instance.playingLevel, GameAction.Continue_CheckPoint, 0);
		pc.Replay ();
	}

	public void CloseForVideo() {
		pc.CloseImediate ();
	}

	public void ConfirmNo() {
		SoundManager.instance.PlayGameButton ();
		GameManager.instance.ClearCheckPoint ();
		Helper.OpenGameOver (true);
		pc.Close ();
	}

	public void VideoAds() {
		SoundManager.instance.PlayGameButton ();
		AdsManager.instance.ShowRewardAds (VideoAdsReward.ReplayCheckPoint);
	}
}
