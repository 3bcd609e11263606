/*
 * Drives the player: it moves forward a fixed step every physics tick, turns each tap into a jump
 * or a squash depending on the command SpawnTrap reports at the player's x, and reports progress
 * to GameManager every frame. Gravity and jump force are derived from the configured jump height
 * and time, so each jump peaks at that height. Collisions and triggers set the grounded state, end
 * the run on traps, finish it at the destination, and handle checkpoints, tutorials, gravity flips
 * and jump dots. On death or win, SaveGameData stores the percent and stars and unlocks the next
 * level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class PlayerController : MonoBehaviour {

	/// <summary>
	/// True while touching ground or inside a jump dot; only then does a tap jump at once.
	/// </summary>
	private bool onBackground;
	public static PlayerController instance;
	public static int score;
	public bool isAlive = true;
	public static string foxyStateString = "FoxyState";
	
	/// <summary>
	/// Counts the music notes hit so far; it starts from GameManager's saved count, not from zero.
	/// </summary>
	private int starPoint;
	private float percent;

	public GameObject explosion;
	/// <summary>
	/// Holds a tap made in the air, which DoubleJump performs once the player is grounded.
	/// </summary>
	private bool cachedJump;

	public Rigidbody2D foxyRB;
	private Vector3 currentRotation = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// Degrees still to spin; each jump sets it to 360.
	/// </summary>
	private float playerZ;
	private bool isHolding;

	private bool enteredJumpDot;
	private GameObject jumpDotObj;

	private float deltaSpeed;
	private float deltaRotate;
	private TrailRenderer trailer;

	void Awake(){
		instance = this;

		GetComponent<SpriteRenderer> ().sprite = Configuration.instance.GetAvatar (CoreData.instance.GetPlayerAvatar(), 1);

		trailer = GetComponent<TrailRenderer>();
		// Distance moved per physics step: a speed of 10 with a 0.02-second step gives 0.2 units.
		deltaSpeed = GameManager.instance.forwardSpeed * Time.fixedDeltaTime;
		// Share of a 0.28-second turn done per step: 0.02 / 0.28 ≈ 0.071.
		deltaRotate = Time.fixedDeltaTime / 0.28f;
	}

	void Start () {
		GameInit ();

		// Keeps the sign the scene gave gravityScale and sizes it so actual gravity equals
		// getGravity. A height of 2 and a time of 0.8 give 8 × 2 / 0.64 = 25, a scale of about
		// 2.55 against 9.81.
		if (foxyRB.gravityScale > 0f) {
			foxyRB.gravityScale = getGravity () / Physics2D.gravity.magnitude;
		} else {
			foxyRB.gravityScale = -1 * getGravity () / Physics2D.gravity.magnitude;
		}
	}

	public void GameInit() {
		isAlive = true;
		score = 0;
		cachedJump = false;
		starPoint = GameManager.instance.GetSavedStarPoint ();
	}

	void Update () {
		// Input stops while justPaused, but FixedUpdate keeps moving the player unless paused.
		if (isAlive && ! GameManager.instance.paused && !GameManager.instance.justPaused) {
			TouchControl ();
			DoubleJump ();
			UpdateScore ();
		}
	}

	private void TouchControl() {
		if (Input.GetMouseButtonDown(0)) {
			// check for non overlapping with Skip Button
			if (Input.mousePosition.y < Screen.height * 0.85f) {
				CommandAction command = SpawnTrap.instance.GetCommand (this.transform.position.x);
				if (command == CommandAction.Jump || command == CommandAction.DoubleJump) {
					// The command at the player's x decides the action: the jump kinds jump, and
					// any other command squashes.
					Jump (command == CommandAction.DoubleJump);
				} else {
					HoldDown ();
				}
			}
		} else if (Input.GetMouseButtonUp(0)) {
			// Releasing only undoes a squash.
			if (isHolding) {
				HoldCancel ();
			}
		}
	}

	private void ActiveMusicNote() {
		Vector3 posMusickNote = SpawnTrap.instance.GetMusicNote (this.transform.position.x);
		// Only a returned position with positive x counts as a hit, adding a star point and a tap
		// effect.
		if (posMusickNote.x > 0) {
			starPoint ++;
			SpawnTrap.instance.ActiveTapEffect (posMusickNote, transform.rotation);
		}
	}

	void FixedUpdate(){
		if (isAlive && ! GameManager.instance.paused) {
			Vector3 pos = this.transform.position;
			pos.x += deltaSpeed;
			this.transform.position = pos;

			// After a jump, z drops by 360 × 0.071 ≈ 25.7 degrees per step until it reaches -360:
			// one full turn in about 14 steps.
			if (playerZ > currentRotation.z * -1f) {
				currentRotation.z -= playerZ * deltaRotate;
				this.transform.eulerAngles = currentRotation;
			}
		}
	}

	private void DoubleJump() {
		// A cached air tap becomes a normal jump, never a boosted double jump.
		if (cachedJump && onBackground) {
			cachedJump = false;
			Jump ();
		}
	}

	private void UpdateScore() {
		percent = SpawnTrap.instance.GetPercentCompleted (this.transform.position.x);
		// SaveGameData later rounds this fraction times 100.
		GameManager.instance.SetScore (percent);
	}

	// squash character height
	private void HoldDown() {
		ActiveMusicNote ();

		// Zeroing velocity ends any rise or fall and drops a cached tap.
		StopJump ();

		isHolding = true;
		iTween.ScaleTo (this.gameObject, iTween.Hash("y", 0.5f, "time", 0.3f));
		trailer.startWidth = 0.3f;
	}

	// turn Character height to normal
	private void HoldCancel() {
		isHolding = false;
		iTween.ScaleTo (this.gameObject, iTween.Hash("y", 1, "time", 0.2f));
		trailer.startWidth = 0.6f;
	}

	private void Jump(bool isDouble = false){
		if (onBackground) {
			if (enteredJumpDot) {
				// Zeroing velocity first gives the same jump height whatever the fall speed. On a
				// dot, its tap animation plays instead of a note being counted.
				StopJump ();

				Animator anim = jumpDotObj.GetComponent<Animator> ();
				anim.Rebind ();
				anim.Play ("DotJumpTap");
			} else {
				ActiveMusicNote ();
			}

			float jumpForce = getJumpForce ();
			if (isDouble) {
				jumpForce *= 1.15f; // increase 15% for doubleJump 
			}
			// AddForce in its default mode acts for one physics step, so velocity rises by force ×
			// step / mass, which is the quantity getJumpForce solves for.
			foxyRB.AddForce (new Vector2(0f, 1f) * jumpForce);

			// Further air taps are cached until the player is on ground or a jump dot.
			onBackground = false;
			cachedJump = false;

			playerZ = 360f;
			currentRotation.z = 0f;
		} else {
			cachedJump = true;
		}
	}

	private void StopJump() {
		foxyRB.velocity = Vector2.zero;
		foxyRB.angularVelocity = 0f;

		cachedJump = false;
	}

	// calculate jumpForce from configuration
	// F.t = m.g.t
	private float getJumpForce() {
		float g = foxyRB.gravityScale * Physics2D.gravity.magnitude;

		float jumpV = Configuration.instance.jumpTime / 2 * g;
		float jumpForce = jumpV / Time.fixedDeltaTime * foxyRB.mass;
		return jumpForce;
	}

	// calculate max jump height from jumpForce
	private float getMaxHeight(float JumpForce) {
		float g = foxyRB.gravityScale * Physics2D.gravity.magnitude;

		// This inverts getJumpForce: a force of 500 gives back a height of 2.
		float velocity = Time.fixedDeltaTime * JumpForce / foxyRB.mass;
		return velocity * velocity / (2 * g);
	}

	// get gravity from MaxHeight and totalJumpTime
	// V = 4H/T ; a = 2V/T => a = 8H/T^2
	private float getGravity(){
		return 8f * Configuration.instance.jumpMaxHeight / (Configuration.instance.jumpTime * Configuration.instance.jumpTime);
	}

	private void SaveGameData() {
		int lv = Configuration.instance.playingLevel;
		int stars = 0;
		// A fraction of 0.996 rounds to 100 and counts as finished. The next level unlocks only if
		// it is not already open, and unfinished runs save zero stars.
		int _percent = (int)System.Math.Round (100 * percent);
		if (_percent == 100) {
			int hightestOpendLevel = CoreData.instance.GetOpendedLevel ();
			if (hightestOpendLevel <= lv) {
				CoreData.instance.SaveOpendedLevel (lv + 1);
			}

			stars = GetStars ();
		}
		CoreData.instance.SaveLevelStatistics (lv, _percent, stars);
	}

	// Calculate game stars for current level
	// 3 if the share of hit music notes is above the three-star threshold
	// 2 if it is above the two-star threshold
	// 1 otherwise
	public int GetStars() {
		// The thresholds are strict: 45 of 50 notes is 0.9, which misses a three-star threshold of
		// 90.
		int totalPoint = SpawnTrap.instance.GetMusicPointCount ();
		float musicPercent = (float)starPoint / totalPoint;
		if (musicPercent > RemoteVariables.ThreeStarsPercent / 100f) {
			return 3;
		} else if (musicPercent > RemoteVariables.TwoStarsPercent / 100f) {
			return 2;
		}
		return 1;
	}

	void OnCollisionEnter2D(Collision2D collision) {
		// Contacts after death are ignored; touching ground allows jumping again.
		if (isAlive) {
			if (collision.gameObject.CompareTag ("ground")) {
				onBackground = true;
			} else if (collision.gameObject.CompareTag ("trap")) {
				GameOver ();
			}
		}
	}

	void GameOver() {
		isAlive = false;

		if (explosion) {
			GameObject sparkle = Instantiate (explosion, this.transform.position, explosion.transform.rotation);
			ParticleSystem ps = sparkle.GetComponent<ParticleSystem> ();
			// The explosion copy is destroyed after its particles' start lifetime.
			Destroy (sparkle, ps.main.startLifetime.constant);
		}

		// Progress is saved before GameManager hears of the death and before this object is
		// destroyed.
		SaveGameData ();
		GameManager.instance.GameOver ();
		Destroy (this.gameObject);
	}

	void GameWin() {
		// The isAlive check makes the win run once and also stops input and forward motion.
		if (isAlive) {
			isAlive = false;
			SaveGameData ();
			StartCoroutine (GameWinEffect (0.5f));
		}
	}

	IEnumerator GameWinEffect(float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
					
		this.GetComponent<TrailRenderer> ().enabled = false;

		Vector3 newPosition = this.transform.position;
		newPosition.y += 4;

		// With gravity off, the player flips round and back, then fades while rising 4 units.
		// GameCompleted is called as the tweens start, not after they finish.
		foxyRB.gravityScale = 0f;
		iTween.RotateTo (this.gameObject, iTween.Hash("y", 180, "time", 0.2f, "delay", 0.4f));
		iTween.RotateTo (this.gameObject, iTween.Hash("y", 0, "time", 0.2f, "delay", 0.6f));
		iTween.FadeTo (this.gameObject, iTween.Hash("alpha", 0, "time", 0.4f, "delay", 1));
		iTween.MoveTo (this.gameObject, iTween.Hash("y", newPosition.y, "time", 1f, "delay", 1));

		GameManager.instance.GameCompleted ();
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.CompareTag ("destination")) {
			GameWin ();
		} else if (collision.CompareTag ("checkpoint")) {
			CheckPoint (collision.gameObject);
			SoundManager.instance.PlayDing ();
		} else if (collision.CompareTag ("tutorial")) {
			int quizID = 1;
			// Tutorial triggers are quiz 1 unless the object is named Tutorial2.
			if (collision.gameObject.name == "Tutorial2") {
				quizID = 2;
			}

			if (Configuration.TutorialIsOn(quizID)) {
				GameManager.instance.ActiveTutorial (quizID, collision.gameObject.transform.position.x);
			}
		} else if (collision.gameObject.CompareTag ("gravity")) {
			ToggleGravity ();
		} else if (collision.CompareTag ("jumpdot")) {
			// A jump dot counts as ground, allowing a mid-air jump until the player leaves the
			// trigger.
			enteredJumpDot = true;
			onBackground = true;
			jumpDotObj = collision.gameObject;
		}
	}

	void OnTriggerExit2D(Collider2D collision) {
		if (collision.CompareTag ("jumpdot")) {
			onBackground = false;
			enteredJumpDot = false;
		}
	}

	public void ToggleGravity () {
		// Flipping the sign keeps gravity's size, and the x rotation turns the sprite upside down
		// to match.
		foxyRB.gravityScale *= -1;
			
		if (foxyRB.gravityScale < 0f) {
			currentRotation.x = 180f;
		} else {
			currentRotation.x = 0f;
		}

		this.transform.eulerAngles = currentRotation;
	}

	private void CheckPoint(GameObject cp) {
		// Rebinding restarts the flag animation before GameManager records the checkpoint's x.
		Animator anim = cp.GetComponent<Animator> ();
		anim.Rebind ();
		anim.enabled = true;
		GameManager.instance.ActiveCheckPoint(cp.transform.position.x);
	}

	public float GetPositionX() {
		return this.transform.position.x;
	}

	public float GetPercent() {
		return percent;
	}

	public int GetStarPoint() {
		return starPoint;
	}
}
