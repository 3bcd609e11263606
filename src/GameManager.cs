/*
 * Runs one level. Awake sets the shared instance, and Start sets up the music and places the first
 * player by cloning the inactive player template. StartGame does that again, from x 0 or from the
 * checkpoint. Each Update lets a tap end a tutorial pause, and starts the music at the point that
 * matches the player's x. GameOver stops the music, shakes the camera, takes a life and asks for
 * an ad, then opens the checkpoint popup when a checkpoint is set and the game-over popup
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a level: starts the player, keeps the score and the checkpoint, and opens the end popups.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public float forwardSpeed = 5f;
    public bool paused;
    // True for the frame in which play resumes, so the resuming tap is not also a jump.
    public bool justPaused;
    public AudioSource audioSource;
    public GameObject playerPrefab;

    float score;
    float checkPointX;
    int savedStarPoint;
    int replayCount;
    int tutorial;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        audioSource.clip = Configuration.instance.LoadingMp3();
        audioSource.volume = Configuration.instance.MusicIsOn() ? 1f : 0f;
        StartGame(false);
    }

    void Update()
    {
        // Reset first, so justPaused stays true only for the rest of the frame in which a tap
        // ended a tutorial.
        justPaused = false;
        // tutorial holds the id given to ActiveTutorial, 0 when none; the tap clears it and
        // resumes play.
        if (tutorial > 0 && Input.GetMouseButtonDown(0))
        {
            Configuration.SetTutorialOff(tutorial);
            tutorial = 0;
            paused = false;
            justPaused = true;
        }

        // The music starts when the player reaches the place of its time 0, so the notes stay in step.
        PlayerController player = PlayerController.instance;
        if (!paused && player != null && player.isAlive && !audioSource.isPlaying)
        {
            // Seeks to the time the player's x stands for: with forwardSpeed 5, x 20 and delayTime
            // 1, playback starts at 20 / 5 - 1 = 3 seconds, and before that point the time is
            // negative and the music waits. This is done only while nothing plays, so after a
            // tutorial stop or a restart the music starts again in step.
            float time = player.GetPositionX() / forwardSpeed - Configuration.instance.delayTime;
            if (time >= 0)
            {
                audioSource.time = time;
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// Puts a new player at the start, or with fromCheckPoint at the last checkpoint.
    /// </summary>
    public void StartGame(bool fromCheckPoint)
    {
        float x = 0;
        // A checkpoint restart starts at the saved x and counts as a replay; a fresh start is at x
        // 0.
        if (fromCheckPoint)
        {
            x = checkPointX;
            replayCount++;
        }
        // The template is inactive, so the clone is activated here.
        Instantiate(playerPrefab, new Vector3(x, 0, 0), playerPrefab.transform.rotation).SetActive(true);
        paused = false;
    }

    public int GetSavedStarPoint()
    {
        return savedStarPoint;
    }

    public void SetScore(float value)
    {
        score = value;
    }

    public float GetScore()
    {
        return score;
    }

    public void ActiveCheckPoint(float x)
    {
        checkPointX = x;
        // Star points are saved as they are at the moment the checkpoint is reached.
        savedStarPoint = PlayerController.instance.GetStarPoint();
    }

    public float CheckPointPercent()
    {
        // SpawnTrap gives a fraction, made into percent here: 0.25 gives 25.
        return SpawnTrap.instance.GetPercentCompleted(checkPointX) * 100f;
    }

    public void ClearCheckPoint()
    {
        // With x back to 0, GameOver opens the game-over popup instead of the checkpoint one; a
        // checkpoint at x 0 is treated the same as none.
        checkPointX = 0;
        savedStarPoint = 0;
    }

    public int GetReplayCount()
    {
        return replayCount;
    }

    public void GameOver()
    {
        audioSource.Stop();
        Camera.main.GetComponent<CameraScript>().ActiveShake();
        Configuration.instance.ReduceLife();
        AdsManager.instance.RequestInterstitialVideo();

        if (checkPointX > 0)
        {
            OpenCheckPoint();
        }
        else
        {
            Helper.OpenGameOver(false);
        }
    }

    public void GameCompleted()
    {
        // Builds the popup's stars and subtitle hidden, then adds GameCompleted last, once they
        // exist.
        GameObject popup = new GameObject("GameCompleted");
        Transform stars = Helper.Child<Transform>(popup, "Stars");
        for (int i = 1; i <= 3; i++)
        {
            GameObject star = Helper.Child<Image>(stars.gameObject, "active" + i).gameObject;
            Helper.Child<Transform>(star, "StarExplo").gameObject.SetActive(false);
            star.SetActive(false);
        }
        Text subtitle = Helper.Child<Text>(popup, "SubTitle");
        subtitle.text = "LEVEL COMPLETED";
        subtitle.gameObject.SetActive(false);
        popup.AddComponent<GameCompleted>();
    }

    public void ActiveTutorial(int id, float x)
    {
        paused = true;
        tutorial = id;
        audioSource.Stop();
        Debug.Log("Tutorial " + id + ": tap to go on");
    }

    void OpenCheckPoint()
    {
        GameObject popup = new GameObject("CheckPoint");
        CheckPoint checkPoint = popup.AddComponent<CheckPoint>();
        checkPoint.pc = popup.AddComponent<PopupController>();
        checkPoint.checkpointBar = Helper.Child<Image>(popup, "CheckpointBar");
        checkPoint.doneBar = Helper.Child<Image>(popup, "DoneBar");
        checkPoint.rectTrans = Helper.Child<RectTransform>(popup, "Marker");
        Helper.Child<Text>(popup, "ButtonYes").text = "Yes";
        Helper.Child<Text>(popup, "ButtonNo").text = "No";
        Text video = Helper.Child<Text>(popup, "ButtonVideo");
        video.text = "Watch a video to continue";
        video.gameObject.SetActive(false);
    }
}
