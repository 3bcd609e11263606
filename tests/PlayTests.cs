/*
 * Tests play in Level1 itself: jumps on note taps, the command each note tone gives, the tap
 * precision window, a tap buffered in mid-air, the camera stop at the destination and the
 * background tile wrap. Each test loads the level in its constructor, and the Jump helper measures
 * a jump by stepping frames until the player is back on the ground line.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : TestGame
{
    public PlayTests() => Level();

    // Frames from the tap until the player is back on the ground line, and the highest y on the way.
    static (float time, float height) Jump()
    {
        Tap();
        // Starts at 2 to count the two frames Tap already ran.
        int frames = 2;
        float height = 0;
        do
        {
            Engine.Frame();
            frames++;
            height = System.Math.Max(height, Player.transform.position.y);
        }
        while (Player.transform.position.y > 0);
        // Turning frames into seconds this way needs every frame to share the same deltaTime.
        return (frames * Time.deltaTime, height);
    }

    [Fact]
    public void ATapAtAJumpNoteJumpsAndCountsAStarPoint()
    {
        // Stopping at 14.8 puts the tap within precision of the note at 15, so the jump counts.
        RunTo(14.8f);

        var (time, height) = Jump();

        Assert.Equal(Configuration.instance.jumpMaxHeight, height, 0.06f);
        Assert.Equal(Configuration.instance.jumpTime, time, 0.05f);
        Assert.Equal(1, Player.GetStarPoint());
        Assert.True(GameManager.instance.GetScore() > 0.4f);
    }

    [Fact]
    public void TheNoteToneGivesTheCommand()
    {
        // Tone 0 gives a jump, 16 a double jump and 21 a hold.
        Assert.Equal(CommandAction.Jump, SpawnTrap.instance.GetCommand(0));
        Assert.Equal(CommandAction.DoubleJump, SpawnTrap.instance.GetCommand(16));
        Assert.Equal(CommandAction.Hold, SpawnTrap.instance.GetCommand(21));

        RunTo(24.8f);
        // The press is held and never released, so after 0.4 seconds at the hold note the player
        // is squashed to half height.
        Input.Press(new Vector3(640f, 360f));
        Engine.Run(0.4f);
        Assert.Equal(0.5f, Player.transform.localScale.y, 0.01f);
    }

    [Fact]
    public void ANoteCountsWithinTapPrecisionAndOnlyOnce()
    {
        // 15.39 lies within precision of the note at 15 but 15.41 does not. Asking at 15 after the
        // hit gives zero, because a note counts only once.
        Assert.Equal(Vector3.zero, SpawnTrap.instance.GetMusicNote(15.41f));
        Assert.Equal(15f, SpawnTrap.instance.GetMusicNote(15.39f).x, 0.01f);
        Assert.Equal(Vector3.zero, SpawnTrap.instance.GetMusicNote(15f));
    }

    [Fact]
    public void ATapInMidAirIsDoneOnLanding()
    {
        // The second tap comes 0.2 seconds into the first jump. Once the player lands it is
        // carried out, so 0.1 seconds later the player is above 0.2 again.
        RunTo(5);
        Tap();
        Engine.Run(0.2f);
        Tap();
        while (Player.transform.position.y > 0)
            Engine.Frame();
        Engine.Run(0.1f);

        Assert.True(Player.transform.position.y > 0.2f);
    }

    [Fact]
    public void TheCameraStopsAtTheDestination()
    {
        Player.transform.position = new Vector3(SpawnTrap.instance.destinationX, 0);
        Engine.Frame();
        float stop = Camera.main.transform.position.x;
        Engine.Run(0.5f);

        // The camera stops at or past destinationX and then stays still for the next half second.
        Assert.True(stop >= SpawnTrap.instance.destinationX);
        Assert.Equal(stop, Camera.main.transform.position.x);
    }

    [Fact]
    public void ABackgroundTileWrapsByTwoWidths()
    {
        // Single makes sure the level holds exactly one BackgroundMove.
        GameObject tile = Object.FindObjectsOfType<BackgroundMove>().Single().bg11;
        float x = tile.transform.position.x;
        Player.transform.position = new Vector3(30, 0);
        Engine.Frame();

        // Moving the player to 30 makes the tile jump ahead by two widths of 20 each, plus one
        // frame's drift at 2 units per second.
        Assert.Equal(x + 40 + 2 * Time.deltaTime, tile.transform.position.x, 0.01f);
    }
}
