/*
 * Persistent singleton that holds PlayerPrefs key names, tuning values, lives, purchase flags and
 * the sound and music switches. Awake keeps the first instance across scene loads. Start reads the
 * no-ads, infinite-pass, sound, music and pass end-date values from PlayerPrefs. SaveLifeInfo
 * writes lives and the timer, and they are read back on resume. Setters write PlayerPrefs and save
 * at once, and the resource loaders build paths from playingLevel or an avatar id.
 */
using System;
using UnityEngine;

public class Configuration : MonoBehaviour
{
    public static string game_data = "items.dat";

    /// <summary>
    /// PlayerPrefs key names; tutorial keys have the tutorial number appended.
    /// </summary>
    public static string opened_level = "opened_level";
    public static string level_statistics = "level_statistics";
    public static string level_star = "level_star";
    public static string level_score = "level_score";
    public static string level_number = "level_number";
    public static string player_coin = "player_coin";
    public static string player_avatar = "player_avatar";
    public static string activated_avatars = "activated_avatars";
    public static string exit_date_time = "string_exit_date_time";
    public static string stringLife = "string_life";
    public static string stringTimer = "string_timer";

    public static string stringSound = "string_sound";
    public static string stringMusic = "string_music";
    public static string stringNoAds = "string_noads";
    public static string string24hInfinite = "string_24h_infinite";
    public static string stringTutorial = "string_tutorial";
    public static string string24hInfiniteEndDate = "string_24h_infinite_end_date";

    public static Configuration instance;

    [Header("Player Settings")]
    public int playingLevel;
    public string[] playerAvatarTitles;

    [Header("Life")]
    public int life;
    public float timer;
    public string exitDateTime;
    public int recoveryCostPerLife;

    [Header("Purchase Data")]
    public int is24hInfinite;
    /// <summary>
    /// Counts only while is24hInfinite is 1; CheckIs24hInfinite compares it with the current time.
    /// </summary>
    public DateTime infiniteEndDate;
    public int isNoAds;

    #region Unchanged config
    public float jumpTime = 0.463f;
    public float jumpMaxHeight = 0.53f;
    public float delayTime = 2.0f;
    public float distanceBeforeJump = 0.53f;
    public float cameraLeft = 2f;
    public float fixLatency = 0.1f;
    public float tapPrecision = 0.4f;

    [Header("Max Values")]
    public int maxLevel = 5;

    [Header("Life Timer")]
    public int maxLife = 15;

    /// <summary>
    /// Base number of interstitial requests before an ad; AdsManager adds 0 to 4 to it.
    /// </summary>
    public int numberOfDieToAds = 10;

    private bool musicIsOn = true;
    private bool soundIsOn = true;

    #endregion


    void Awake()
    {
        Application.targetFrameRate = 60;

        // A later copy destroys its own GameObject, so only the first instance is kept.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != null)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        isNoAds = PlayerPrefs.GetInt(stringNoAds, 0);

        is24hInfinite = PlayerPrefs.GetInt(string24hInfinite, 0);

        musicIsOn = PlayerPrefs.GetInt(stringMusic, 1) == 1;
        soundIsOn = PlayerPrefs.GetInt(stringSound, 1) == 1;

        // A missing end date defaults to now, which CheckIs24hInfinite treats as already expired.
        string str = PlayerPrefs.GetString(string24hInfiniteEndDate, DateTime.Now.ToString());
        infiniteEndDate = DateTime.Parse(str);
    }
    public static string LoadingImage()
    {
        return "Prefabs/Map/Loading Image";
    }
    /// <summary>
    /// Size 0 loads the full sprite and any other size loads from Small; ids are 0-based, so id 0
    /// loads "Sprites/Characters/1".
    /// </summary>
    public Sprite GetAvatar(int id, int size)
    {
        if (size == 0)
            return Resources.Load<Sprite>("Sprites/Characters"+ "/" + (id + 1).ToString());
        return Resources.Load<Sprite>("Sprites/Characters" + "/" + "Small" + "/" + (id + 1).ToString());
    }

    public TextAsset LoadingMidi()
    {
        TextAsset textAsset = Resources.Load("Audio/midi" + "/" + playingLevel.ToString()) as TextAsset;
        return textAsset;
    }
    public TextAsset LoadingCSV()
    {
        TextAsset textAsset = Resources.Load("Audio/csv" + "/" + playingLevel.ToString()) as TextAsset;
        return textAsset;
    }
    public AudioClip LoadingMp3()
    {
        return (AudioClip)Resources.Load("Audio/mp3" + "/" + playingLevel.ToString());
    }

    public void SetSound(bool ON)
    {
        if (ON)
        {
            SetSoundOn();
        }
        else
        {
            SetSoundOff();
        }
    }

    public void SetSoundOn()
    {
        PlayerPrefs.SetInt(stringSound, 1);
        soundIsOn = true;
        PlayerPrefs.Save();
    }

    public void SetSoundOff()
    {
        PlayerPrefs.SetInt(stringSound, 0);
        soundIsOn = false;
        PlayerPrefs.Save();
    }

    public bool SoundIsOn()
    {
        return soundIsOn;
    }

    public static bool TutorialIsOn(int number)
    {
        // Keys look like "string_tutorial2"; the default of 1 means a tutorial that was never
        // turned off is shown.
        return PlayerPrefs.GetInt(stringTutorial + number.ToString(), 1) == 1;
    }

    public static void SetTutorialOff(int number)
    {
        PlayerPrefs.SetInt(stringTutorial + number.ToString(), 0);
        PlayerPrefs.Save();
    }

    public void SetMusic(bool ON)
    {
        if (ON)
        {
            SetMusicOn();
        }
        else
        {
            SetMusicOff();
        }
    }

    public void SetMusicOn()
    {
        PlayerPrefs.SetInt(stringMusic, 1);
        PlayerPrefs.Save();
        musicIsOn = true;
        // Applies the change to the running game audio when a GameManager exists.
        if (GameManager.instance != null)
            GameManager.instance.audioSource.volume = 1f;
    }

    public void SetMusicOff()
    {
        PlayerPrefs.SetInt(stringMusic, 0);
        PlayerPrefs.Save();
        musicIsOn = false;
        if (GameManager.instance != null)
            GameManager.instance.audioSource.volume = 0f;
    }

    public bool MusicIsOn()
    {
        return musicIsOn;
    }

    public float GetJumpDistance()
    {
        // Horizontal distance covered in one jump; for example, forwardSpeed 5 gives 5 × 0.463 =
        // 2.315 with the default jumpTime.
        return GameManager.instance.forwardSpeed * jumpTime;
    }

    public void AddLives(int count)
    {
        life += count;
        // SaveLifeInfo stores the current time under exit_date_time itself.
        exitDateTime = DateTime.Now.ToString();
        SaveLifeInfo();
    }

    public void Add24hInfinite()
    {
        // An active pass is extended by one day from its end date; an expired pass starts again
        // from now.
        if (CheckIs24hInfinite())
        {
            infiniteEndDate = infiniteEndDate.AddDays(1);
        }
        else
        {
            infiniteEndDate = DateTime.Now.AddDays(1);
        }
        is24hInfinite = 1;
        PlayerPrefs.SetInt(string24hInfinite, is24hInfinite);
        PlayerPrefs.SetString(string24hInfiniteEndDate, infiniteEndDate.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns true only while the end date is later than now and the flag is 1; otherwise it
    /// clears and saves the flag, so even a query writes PlayerPrefs.
    /// </summary>
    public bool CheckIs24hInfinite()
    {
        // CompareTo returns 1 when infiniteEndDate is later than now.
        if (infiniteEndDate.CompareTo(DateTime.Now) == 1 && is24hInfinite == 1)
        {
            return true;    
        }
        else
        {
            is24hInfinite = 0;
            PlayerPrefs.SetInt(string24hInfinite, is24hInfinite);
            PlayerPrefs.Save();
        }

        return false;
    }

    public void AddNoAds()
    {
        isNoAds = 1;
        PlayerPrefs.SetInt(stringNoAds, isNoAds);
        PlayerPrefs.Save();
    }

    public void ReduceLife()
    {
        if (!CheckIs24hInfinite())
        {
            // Lives stop at 0, and no life is taken while the infinite pass is active.
            life = life - 1 < 0 ? 0 : life - 1;
            exitDateTime = DateTime.Now.ToString();
            SaveLifeInfo();
        }
    }

    void OnApplicationQuit()
    {
        SaveLifeInfo();
    }

    public void SaveLifeInfo()
    {
        PlayerPrefs.SetFloat(stringTimer, timer);
        PlayerPrefs.SetInt(stringLife, life);
        PlayerPrefs.SetString(exit_date_time, DateTime.Now.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Saves life data on pause. On resume, if a LifeBar instance is in the scene, it reloads the
    /// exit time, timer and lives from PlayerPrefs and stops that bar's timer. Lives default to
    /// maxLife when none were saved.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveLifeInfo();
        }
        else
        {
            if (GameObject.Find("LifeBar(Clone)"))
            {

                // With no saved value, the default is the string form of DateTime.MinValue.
                instance.exitDateTime = PlayerPrefs.GetString(Configuration.exit_date_time, new DateTime().ToString());

                instance.timer = PlayerPrefs.GetFloat(Configuration.stringTimer, 0);
                instance.life = PlayerPrefs.GetInt(Configuration.stringLife, instance.maxLife);

                GameObject.Find("LifeBar(Clone)").GetComponent<Life>().runTimer = false;
            }
        }
    }
}
