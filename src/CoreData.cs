using System;
using UnityEngine;

/// <summary>
/// Persistent singleton over the saved progress, under Configuration's key names.
/// </summary>
public class CoreData : MonoBehaviour
{
    public static CoreData instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public int GetPlayerAvatar()
    {
        return PlayerPrefs.GetInt(Configuration.player_avatar, 0);
    }

    /// <summary>
    /// Adds the selected avatar to the comma-separated list of activated ones.
    /// </summary>
    public void ActivedAvatar()
    {
        string activated = PlayerPrefs.GetString(Configuration.activated_avatars, string.Empty);
        string id = GetPlayerAvatar().ToString();
        if (Array.IndexOf(activated.Split(','), id) < 0)
        {
            PlayerPrefs.SetString(Configuration.activated_avatars, activated + id + ",");
            PlayerPrefs.Save();
        }
    }

    public int GetOpendedLevel()
    {
        return PlayerPrefs.GetInt(Configuration.opened_level, 1);
    }

    public void SaveOpendedLevel(int level)
    {
        PlayerPrefs.SetInt(Configuration.opened_level, level);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Keeps the best percent and the best stars of each level.
    /// </summary>
    public void SaveLevelStatistics(int level, int percent, int stars)
    {
        PlayerPrefs.SetInt(Configuration.level_score + level, Math.Max(percent, GetLevelScore(level)));
        PlayerPrefs.SetInt(Configuration.level_star + level, Math.Max(stars, PlayerPrefs.GetInt(Configuration.level_star + level, 0)));
        PlayerPrefs.Save();
    }

    public int GetLevelScore(int level)
    {
        return PlayerPrefs.GetInt(Configuration.level_score + level, 0);
    }
}
