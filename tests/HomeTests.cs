/*
 * Covers the start of the game: the first start's loading screen leading to Level1, the home
 * screen on later starts, saved sound and music settings, the payloads the analytics helper logs,
 * and the text the Pay scene draws for a purchase.
 */
using System.Linq;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

public class HomeTests : TestGame
{
    [Fact]
    public void TheFirstStartLoadsLevel1AndLogsOnePlay()
    {
        // After two seconds the loading screen reads 100. The further 1.5 seconds let Level1 load
        // so GameManager exists.
        Engine.Run(2f);
        Assert.Equal("100", GameObject.Find("Percent").GetComponent<UnityEngine.UI.Text>().text);
        Engine.Run(1.5f);

        Assert.True(GameManager.instance != null);
        // Single makes sure the play is logged exactly once, not once per scene load.
        Assert.Single(Analytics.events, e => e.name == "Level1" && e.data.ContainsKey(GameAction.Play));
    }

    [Fact]
    public void ALaterStartShowsTheHomeScreen()
    {
        // Turning the tutorial off for level 1 marks a later start, so the home screen appears
        // instead of Level1, while level 2's tutorial stays on.
        Configuration.SetTutorialOff(1);
        Engine.Run(2.1f);

        Assert.Null(GameObject.Find("Loading"));
        Assert.NotNull(GameObject.Find("MainCanvas"));
        Assert.True(Configuration.TutorialIsOn(2));
    }

    [Fact]
    public void SettingsHoldInTheNextStartAndApplyAtOnce()
    {
        Configuration.instance.SetSound(false);
        Configuration.instance.SetMusic(false);
        // Starting again reads the settings back from the saves.
        Game.Start();
        Assert.False(Configuration.instance.SoundIsOn());
        Assert.False(Configuration.instance.MusicIsOn());

        SoundManager.instance.PlayGameButton();
        // The console is captured into output by TestGame, so no "sound:" line means the button
        // played no sound.
        Assert.DoesNotContain("sound:", output.ToString());
        Level();
        // Music off gives volume 0 at level load, and turning it back on raises the playing source
        // to 1 at once.
        Assert.Equal(0f, GameManager.instance.audioSource.volume);
        Configuration.instance.SetMusic(true);
        Assert.Equal(1f, GameManager.instance.audioSource.volume);
    }

    [Fact]
    public void EachAnalyticsCallRecordsItsEvent()
    {
        AnalysticHelper.Level(3, GameAction.Finish, 2);
        AnalysticHelper.Level(4, GameAction.Replay, 0);
        AnalysticHelper.Buy24hInfinity();
        AnalysticHelper.VideoFinish("Plus10Lives");

        var events = Analytics.events;
        Assert.Equal(new[] { "Level3", "Level4", "Buy_24h_Infinity", "Video_Finish" }, events.Select(e => e.name));
        // A Finish event carries its star count and a Finish value of 1; a Replay with 0 stars
        // carries no Stars key at all.
        Assert.Equal(2, events[0].data["Stars"]);
        Assert.Equal(1, events[0].data["Finish"]);
        Assert.False(events[1].data.ContainsKey("Stars"));
        Assert.Equal("Plus10Lives", events[3].data["Type"]);
    }

    [Fact]
    public void ThePayScreenSendsTheTypedProduct()
    {
        SceneManager.LoadScene("Pay");
        Engine.Frame();
        Assert.DoesNotContain(GUILayout.drawn, line => line.Contains("cancelled"));

        // The typed product and clicked button are read on the following frames, and the drawn
        // result line names the product and reports nothing paid.
        GUILayout.typed = "gems";
        GUILayout.clicked = "Call Pay";
        Engine.Run(0.05f);
        Assert.Contains("purchaseitem 1 x gems: cancelled, nothing paid", GUILayout.drawn);
    }
}
