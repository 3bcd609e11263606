/*
 * Plays the level-complete reveal: each earned star pops in from ten times its size at half-second
 * intervals. About 0.35 seconds later the panel shakes, a star sound plays and the star's sparkle
 * turns on. The subtitle follows the last star with a ding instead of a shake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameCompleted : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Helper.InitConfiguration ();
		Helper.InstantiateLifeBar (this.gameObject);

		int stars = PlayerController.instance.GetStars ();

		GameObject star1 = transform.Find ("Stars/active1").gameObject;
		GameObject star2 = transform.Find ("Stars/active2").gameObject;
		GameObject star3 = transform.Find ("Stars/active3").gameObject;
		GameObject subtitle = transform.Find ("SubTitle").gameObject;
		SoundManager.instance.PlayGameButton ();

		// The first star is always shown, at 0.5 seconds; the second and third follow at 1 and 1.5
		// seconds if earned.
		StartCoroutine (MakeEffect (star1, 0.5f, true));
		if (stars >= 2) {
			StartCoroutine (MakeEffect (star2, 1f, true));
		}
		if (stars >= 3) {
			StartCoroutine (MakeEffect (star3, 1.5f, true));
		}
		// The subtitle lands right after the last star: with 2 stars the delay is 2 × 0.5 + 0.5 =
		// 1.5 seconds.
		StartCoroutine (MakeEffect (subtitle, stars * 0.5f + 0.5f, false));
	}

	IEnumerator MakeEffect(GameObject obj, float delayTime, bool shake = true)
	{
		yield return new WaitForSeconds (delayTime);
		obj.SetActive (true);

		Vector3 scale = new Vector3 (10.0f, 10.0f, 0);
		iTween.ScaleFrom (obj, scale, 0.5f);

		// This starts 0.35 seconds in, before the 0.5-second scale-in has finished.
		StartCoroutine (MakeCameraEffect (obj, 0.35f, shake));
	}

	IEnumerator MakeCameraEffect(GameObject obj, float delayTime, bool shake = true)
	{
		yield return new WaitForSeconds (delayTime);
		if (shake) {
			Vector3 amount = new Vector3 (0.3f, 0.3f, 0f);
			iTween.ShakePosition (this.gameObject, amount, 0.1f);

			SoundManager.instance.PlayStar ();

			// Sparkle Effect
			obj.transform.Find("StarExplo").gameObject.SetActive(true);
		} else {
			SoundManager.instance.PlayDing ();
		}
	}
}
