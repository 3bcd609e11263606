/*
 * Base class for every test class. Its constructor clears the saves and analytics events, makes
 * reward videos ready and finishing, captures console output and starts the game. Its static
 * helpers drive play through frames, a press at the screen point 640, 360 and collision or trigger
 * messages sent straight to the player. Tests run one at a time because this shared state is
 * static.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game anew, as the example host does, with empty saves.
public abstract class TestGame
{
    /// <summary>
    /// Console output goes here, so a test can check what the game printed.
    /// </summary>
    protected StringWriter output = new StringWriter();

    protected TestGame()
    {
        PlayerPrefs.DeleteAll();
        Analytics.events.Clear();
        Advertisement.ready = true;
        Advertisement.nextResult = ShowResult.Finished;
        System.Console.SetOut(output);
        Game.Start();
    }

    protected static PlayerController Player => PlayerController.instance;

    protected static void Level()
    {
        Configuration.SetTutorialOff(1);
        SceneManager.LoadScene("Level1");
        // The 0.05 seconds of frames let the level's objects start before a test uses them.
        Engine.Run(0.05f);
    }

    protected static void Tap()
    {
        // Press and release each get their own frame, so the game sees the press before the
        // release.
        Input.Press(new Vector3(640f, 360f));
        Engine.Frame();
        Input.Release();
        Engine.Frame();
    }

    protected static void RunTo(float x)
    {
        // Steps one frame at a time until the player reaches x, stopping only when it does.
        while (Player.GetPositionX() < x)
            Engine.Frame();
    }

    protected static void Enter(string name) => Player.gameObject.SendMessage("OnTriggerEnter2D", GameObject.Find(name).GetComponent<Collider2D>());

    /// <summary>
    /// Sends the collision to the player directly, bypassing physics, using the object that
    /// FindWithTag returns for the trap tag.
    /// </summary>
    protected static void HitTrap() => Player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.FindWithTag("trap")));
}
