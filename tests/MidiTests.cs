/*
 * Reads a level's notes through MidiReader and checks their times, lengths, names and tones in
 * semitones from C4 (D4 is 2, G3 is -5, E4 is 4). It also checks a file written on the spot whose
 * first event is a note-off with no open note-on.
 */
using System;
using System.IO;
using System.Linq;
using ElnoVo;
using Xunit;

public class MidiTests : TestGame
{
    [Fact]
    public void ReadsTheShippedLevel()
    {
        var notes = MidiReader.Read(1);

        Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f }, notes.Select(n => (float)Math.Round(n.time, 3)));
        Assert.Equal(new[] { 0f, 2f, -5f, 0f, 4f }, notes.Select(n => n.tone));
        Assert.Equal(new[] { 0.25f, 0.25f, 0.5f, 0.25f, 0.25f }, notes.Select(n => (float)Math.Round(n.length, 3)));
        Assert.Equal(new[] { "C4", "D4", "G3", "C4", "E4" }, notes.Select(n => n.name));
    }

    [Fact]
    public void SkipsANoteOffWithNoOpenNoteOn()
    {
        // Track 1: a stray D4 off, then C4 on and its off 480 ticks (0.5 s) later.
        File.WriteAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources/Audio/midi/9.bytes"), Convert.FromHexString(
            "4D546864000000060001000201E0" + "4D54726B0000000B00FF510307A12000FF2F00" +
            "4D54726B0000001100803E0000903C648360803C0000FF2F00"));
        // The reader takes level 9, the file just written, from the configuration.
        Configuration.instance.playingLevel = 9;

        // Single shows the stray note-off made no note and only C4 came through.
        var note = Assert.Single(MidiReader.Read(9));

        Assert.Equal("C4", note.name);
        Assert.Equal(0.5f, note.length, 3);
    }
}
