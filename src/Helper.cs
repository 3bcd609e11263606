/*
 * Builds popups and the life bar as trees of new objects made in code, and reads the saved life
 * state from PlayerPrefs. Child is what every builder here uses: it always makes a fresh child
 * object carrying the requested component, so calling a builder twice makes a second, separate
 * tree.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Helper
{
    public static void OpenMessagePopup(string title, string msg)
    {
        GameObject popup = new GameObject("MessagePopup");
        popup.AddComponent<PopupController>();
        MessagePopup messagePopup = popup.AddComponent<MessagePopup>();
        messagePopup.titleText = Child<Text>(popup, "Title");
        messagePopup.messageText = Child<Text>(popup, "Message");
        messagePopup.SetMessage(title, msg);
    }

    public static float GetWidthOfObject(GameObject obj)
    {
        // Sprite width times the x scale: a background tile 20 wide at scale 1 gives 20.
        return obj.GetComponent<SpriteRenderer>().sprite.bounds.size.x * obj.transform.localScale.x;
    }

    public static void OpenGameOver(bool fromCheckPoint)
    {
        GameObject popup = new GameObject("GameOver");
        GameOver gameOver = popup.AddComponent<GameOver>();
        gameOver.percentBar = Child<Image>(popup, "PercentBar");
        gameOver.scoreText = Child<Text>(popup, "Score");
        gameOver.highestScoreText = Child<Text>(popup, "HighestScore");
    }

    /// <summary>
    /// Loads the saved life state, under the keys that Configuration.OnApplicationPause reads.
    /// </summary>
    public static void InitConfiguration()
    {
        // With nothing saved, exitDateTime gets the default DateTime as text, the timer 0 and life
        // the full maxLife.
        Configuration.instance.exitDateTime = PlayerPrefs.GetString(Configuration.exit_date_time, new DateTime().ToString());
        Configuration.instance.timer = PlayerPrefs.GetFloat(Configuration.stringTimer, 0);
        Configuration.instance.life = PlayerPrefs.GetInt(Configuration.stringLife, Configuration.instance.maxLife);
    }

    public static void InstantiateLifeBar(GameObject parent)
    {
        GameObject lifeBar = new GameObject("LifeBar(Clone)");
        lifeBar.transform.SetParent(parent.transform);
        lifeBar.AddComponent<Life>().lifeText = Child<Text>(lifeBar, "LifeText");
    }

    public static T Child<T>(GameObject parent, string name) where T : Component
    {
        // Never reuses an existing child; the new object is named name and has T added when it is
        // made.
        T component = new GameObject(name, typeof(T)).GetComponent<T>();
        component.transform.SetParent(parent.transform);
        return component;
    }
}
