/*
 * Checks how a level run ends. A trap brings the explosion and then the game-over screen. A death
 * past the checkpoint opens a popup whose continue, free or by video, puts the player back near
 * it. Reaching the destination saves the score and stars and may open the next level. Each test
 * starts in Level1 through the constructor, and the helpers drive the player by frames and by sent
 * trigger and collision messages rather than by physics.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

public class EndTests : TestGame
{
    public EndTests() => Level();

    static Text TextOf(string name) => GameObject.Find(name).GetComponent<Text>();

    /// <summary>
    /// Enters the checkpoint trigger at x 23 and dies there. It then runs half a second of frames
    /// so the death has played before the caller looks for the popup.
    /// </summary>
    static void DieAfterCheckPoint()
    {
        RunTo(23);
        Enter("checkpoint");
        HitTrap();
        Engine.Run(0.5f);
    }

    /// <summary>
    /// The single frame lets the new position take effect before the destination trigger is sent.
    /// The 2.5 seconds that follow let the end screen come up before the asserts run.
    /// </summary>
    static void Win()
    {
        Player.transform.position = new Vector3(SpawnTrap.instance.destinationX, 0);
        Engine.Frame();
        Enter("destination");
        Engine.Run(2.5f);
    }

    [Fact]
    public void ATrapEndsTheRunWithTheGameOverScreen()
    {
        RunTo(10);
        HitTrap();
        Engine.Frame();

        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.True(PlayerController.instance == null);
        Assert.False(GameManager.instance.audioSource.isPlaying);
        // A fresh save starts with 15 lives, so 14 means the death took exactly one.
        Assert.Equal(14, Configuration.instance.life);
        Assert.Equal(27, CoreData.instance.GetLevelScore(1));
        // After 1.5 seconds the explosion is gone. The game-over screen shows the saved score as
        // both the current and the highest. No checkpoint popup appears, because this run never
        // entered the checkpoint.
        Engine.Run(1.5f);
        Assert.Null(GameObject.Find("Explosion(Clone)"));
        Assert.Equal("27%", TextOf("Score").text);
        Assert.Equal("27%", TextOf("HighestScore").text);
        Assert.Null(GameObject.Find("CheckPoint"));
    }

    [Fact]
    public void TheCheckPointPopupContinuesOrGivesUp()
    {
        // A tap at 14.8 falls within tap precision of the note at 15, so the run earns one star
        // point before it dies.
        RunTo(14.8f);
        Tap();
        DieAfterCheckPoint();
        Engine.Run(1);
        CheckPoint popup = CheckPoint.instance;
        // The checkpoint bar takes the percent scaled to 0 to 1, while the done bar takes GetScore
        // as it is, already a fraction.
        Assert.Equal(GameManager.instance.CheckPointPercent() / 100f, popup.checkpointBar.fillAmount, 0.02f);
        Assert.Equal(GameManager.instance.GetScore(), popup.doneBar.fillAmount, 0.02f);

        popup.ConfirmYes();
        Engine.Frame();
        Assert.True(CheckPoint.instance == null);
        // Continuing brings the player back to about 22.5, just before where the checkpoint was
        // entered. It keeps the star point from the earlier tap and logs a Continue_CheckPoint
        // event.
        Assert.Equal(22.5f, Player.GetPositionX(), 0.2f);
        Assert.Equal(1, Player.GetStarPoint());
        Assert.Contains(Analytics.events, e => e.name == "Level1" && e.data.ContainsKey("Continue_CheckPoint"));

        // The second death reopens the popup. Giving up shows GameOver and resets the checkpoint
        // percent to 0.
        HitTrap();
        Engine.Frame();
        CheckPoint.instance.ConfirmNo();
        Engine.Frame();
        Assert.NotNull(GameObject.Find("GameOver"));
        Assert.Equal(0, GameManager.instance.CheckPointPercent());
    }

    [Fact]
    public void OnlyTheVideoContinuesOnceTheFreeContinuesAreUsed()
    {
        // Each pass uses one free continue, so the death after the loop has none left.
        for (int i = 0; i < RemoteVariables.FreeContinues; i++)
        {
            DieAfterCheckPoint();
            CheckPoint.instance.ConfirmYes();
        }
        DieAfterCheckPoint();

        // With the free continues spent, the yes and no buttons are gone and only the video can
        // continue.
        Assert.Null(GameObject.Find("ButtonYes"));
        Assert.Null(GameObject.Find("ButtonNo"));
        CheckPoint.instance.VideoAds();
        Engine.Run(0.1f);
        Assert.True(CheckPoint.instance == null);
        // The 0.6 tolerance allows for the frame-by-frame overshoot past x 23 before the death.
        Assert.Equal(23f, Player.GetPositionX(), 0.6f);
    }

    [Fact]
    public void ReachingTheDestinationSavesAndShowsTheStars()
    {
        Win();

        // A finished level saves 100 and opens level 2.
        Assert.Equal(100, CoreData.instance.GetLevelScore(1));
        Assert.Equal(2, CoreData.instance.GetOpendedLevel());
        // Win taps no notes, so the first star is lit but not the second.
        Assert.NotNull(GameObject.Find("active1"));
        Assert.Null(GameObject.Find("active2"));
        Assert.Equal("LEVEL COMPLETED", TextOf("SubTitle").text);
        Assert.NotNull(GameObject.Find("LifeBar(Clone)"));
    }

    [Fact]
    public void TheNextLevelOpensOnlyFromTheHighestOpenOne()
    {
        // With level 3 already open, finishing level 1 leaves the opened level at 3; only
        // finishing the highest open level would raise it.
        CoreData.instance.SaveOpendedLevel(3);
        Win();
        Assert.Equal(3, CoreData.instance.GetOpendedLevel());
    }

    [Fact]
    public void StarsNeedMoreThanEachThreshold()
    {
        RunTo(14.8f);
        Tap();
        // One of the five notes hit: 20%.
        Assert.Equal(2, Stars(20, 10));
        // At 20%, a three-star line of 19 gives 3 while 20 gave only 2, since 20 must be strictly
        // above it. With lines of 50 and 20, 20 is above neither, so 1.
        Assert.Equal(3, Stars(19, 10));
        Assert.Equal(1, Stars(50, 20));
    }

    /// <summary>
    /// RemoteVariables are static, so the old thresholds are put back after GetStars to keep later
    /// tests on the usual values.
    /// </summary>
    static int Stars(int three, int two)
    {
        (int oldThree, int oldTwo) = (RemoteVariables.ThreeStarsPercent, RemoteVariables.TwoStarsPercent);
        (RemoteVariables.ThreeStarsPercent, RemoteVariables.TwoStarsPercent) = (three, two);
        int stars = Player.GetStars();
        (RemoteVariables.ThreeStarsPercent, RemoteVariables.TwoStarsPercent) = (oldThree, oldTwo);
        return stars;
    }

    [Fact]
    public void LevelStatisticsKeepTheBest()
    {
        // The lower score of 30 does not replace 50. The star count ends at 3, the larger and also
        // the later of the two saves.
        CoreData.instance.SaveLevelStatistics(2, 50, 2);
        CoreData.instance.SaveLevelStatistics(2, 30, 3);

        Assert.Equal(50, CoreData.instance.GetLevelScore(2));
        Assert.Equal(3, PlayerPrefs.GetInt(Configuration.level_star + 2));
    }
}
