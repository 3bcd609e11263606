/*
 * Shows the game-over results: a bar fills to the run's completion fraction, and two texts count
 * up to the run's percent and to the level's saved best percent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class GameOver : MonoBehaviour {

	public Image percentBar;
	public Text scoreText;
	public Text highestScoreText;
	private float fillAmount;
	private int score;
	private int highestScore;

	private float scoreUpdate;
	private float highestScoreUpdate;

	void Start () {
		StartCoroutine (UpdateEffect (0.3f));
		scoreText.text = string.Empty;
		highestScoreText.text = string.Empty;
		percentBar.fillAmount = 0.0f;
	}

	IEnumerator UpdateEffect(float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		// GetScore is a fraction, so a score of 0.374 becomes 37.
		score = (int)Math.Round (GameManager.instance.GetScore () * 100);
		fillAmount = GameManager.instance.GetScore ();

		highestScore = CoreData.instance.GetLevelScore (Configuration.instance.playingLevel);
	}

	void Update () {
		if (percentBar.fillAmount < fillAmount) {
			percentBar.fillAmount += Time.deltaTime;
		}

		if (highestScoreUpdate < highestScore) {
			// Adding target × deltaTime each frame reaches any target in about one second. A
			// target of 0 leaves the text empty, as Start set it.
			highestScoreUpdate += Time.deltaTime * highestScore;
			highestScoreText.text = "" + (int)highestScoreUpdate + "%";
		}

		if (scoreUpdate < score) {
			scoreUpdate += Time.deltaTime * score;
			scoreText.text = Math.Round(scoreUpdate) + "%";
		}
	}
}
