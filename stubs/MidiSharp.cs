// Replacement for the MidiSharp library: only the members that ElnoVo.MidiReader calls, under the
// type names it compares. Reading the file is handed on to the NuGet package NAudio.Midi.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MidiSharp.Events;
using MidiSharp.Events.Meta;
using MidiSharp.Events.Voice.Note;

namespace MidiSharp
{
    public class MidiSequence
    {
        public List<MidiTrack> Tracks = new List<MidiTrack>();
        public int TicksPerBeatOrFrame;

        public static MidiSequence Open(Stream stream)
        {
            var file = new NAudio.Midi.MidiFile(stream, false);
            var sequence = new MidiSequence { TicksPerBeatOrFrame = file.DeltaTicksPerQuarterNote };
            for (int i = 0; i < file.Tracks; i++)
                sequence.Tracks.Add(new MidiTrack { Events = new MidiEventCollection(file.Events[i].Select(Convert)) });
            return sequence;
        }

        static MidiEvent Convert(NAudio.Midi.MidiEvent e)
        {
            // Only tempo and note events get their own types here; every other event becomes a
            // bare MidiEvent, unlike MidiSharp, which has a class for each kind.
            MidiEvent result = e switch
            {
                NAudio.Midi.TempoEvent t => new TempoMetaMidiEvent { Value = t.MicrosecondsPerQuarterNote },
                NAudio.Midi.NoteEvent n when n.CommandCode == NAudio.Midi.MidiCommandCode.NoteOn && n.Velocity > 0
                    => new OnNoteVoiceMidiEvent { Note = (byte)n.NoteNumber },
                NAudio.Midi.NoteEvent n => new OffNoteVoiceMidiEvent { Note = (byte)n.NoteNumber },
                _ => new MidiEvent()
            };
            result.DeltaTime = e.DeltaTime;
            return result;
        }
    }

    public class MidiTrack
    {
        public MidiEventCollection Events;
    }

    public class MidiEventCollection : List<MidiEvent>
    {
        public MidiEventCollection(IEnumerable<MidiEvent> events) : base(events) { }

        // Turns each event's delta time into ticks from the start of the track.
        public void ConvertDeltasToTotals()
        {
            long total = 0;
            foreach (MidiEvent e in this)
                e.DeltaTime = total += e.DeltaTime;
        }
    }
}

namespace MidiSharp.Events
{
    public class MidiEvent
    {
        static readonly string[] names = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
        public long DeltaTime;

        // Note 60 is "C4".
        public static string GetNoteName(byte note) => names[note % 12] + (note / 12 - 1);
    }
}

namespace MidiSharp.Events.Meta
{
    public class TempoMetaMidiEvent : MidiEvent
    {
        public int Value;
    }
}

namespace MidiSharp.Events.Voice
{
    public class VoiceMidiEvent : MidiEvent { }
}

namespace MidiSharp.Events.Voice.Note
{
    public class NoteVoiceMidiEvent : Voice.VoiceMidiEvent
    {
        public byte Note;
    }

    public class OnNoteVoiceMidiEvent : NoteVoiceMidiEvent { }
    public class OffNoteVoiceMidiEvent : NoteVoiceMidiEvent { }
}
