/*
 * Turns a MIDI sequence into a list of timed notes: tempo comes from the first tempo event in
 * track 0, and the note events of track 1 are paired on and off by note name to give each note a
 * start time, pitch offset and length.
 */
using MidiSharp;
using MidiSharp.Events;
using MidiSharp.Events.Meta;
using MidiSharp.Events.Voice;
using MidiSharp.Events.Voice.Note;
using System;
using System.Collections.Generic;
using System.IO;

namespace ElnoVo
{
    internal class MidiReader
    {
        public static List<MusicNote> Read(int level)
        {
            List<MusicNote> notes = new List<MusicNote>();

            MidiSequence input;
            {
                var textAssets = Configuration.instance.LoadingMidi();
                using (Stream stream = new MemoryStream(textAssets.bytes))
                {
                    input = MidiSequence.Open(stream);
                }

            }

            TempoMetaMidiEvent tempoEvent = null;
            var tempoTrack = input.Tracks[0].Events;
            for (int i = 0; i < tempoTrack.Count; i++)
            {
                MidiEvent me = tempoTrack[i];
                if (me.GetType().ToString() == "MidiSharp.Events.Meta.TempoMetaMidiEvent")
                {
                    tempoEvent = me as TempoMetaMidiEvent;
                    break;
                }
            }

            var track = input.Tracks[1].Events;
            // Event times become absolute tick counts here, so DeltaTime below is a position from
            // the track start rather than a gap from the previous event.
            track.ConvertDeltasToTotals();
            Dictionary<string, int> keys = new Dictionary<string, int>();

            float rate = 1f;
            if (tempoEvent != null)
            {
                // Tempo value is microseconds per beat, so rate is seconds per tick; 500000 / 480
                // / 1000000 gives about 0.00104 s, putting tick 960 at 1 s. Without a tempo event,
                // times stay in ticks.
                rate = (float)tempoEvent.Value / input.TicksPerBeatOrFrame / 1000000f;
            }

            for (int i = 0; i < track.Count; i++)
            {
                MidiEvent me = track[i];

                Console.WriteLine(me.DeltaTime * rate);
                NoteVoiceMidiEvent note = me as NoteVoiceMidiEvent;
                MusicNote mn = new MusicNote();
                if (me.GetType().ToString() == "MidiSharp.Events.Voice.Note.OnNoteVoiceMidiEvent")
                {
                    mn.time = me.DeltaTime * rate;
                    // Pitch is kept relative to MIDI note 60, so note 62 gives 2 and 57 gives -3.
                    mn.tone = note.Note - 60f;
                    mn.name = MidiEvent.GetNoteName(note.Note);
                    notes.Add(mn);
                    // A second note-on of the same name before its note-off replaces the stored
                    // index, so the earlier note keeps its default length.
                    keys[mn.name] = notes.Count - 1;
                }

                if (me.GetType().ToString() == "MidiSharp.Events.Voice.Note.OffNoteVoiceMidiEvent")
                {
                    string name = MidiEvent.GetNoteName(note.Note);
                    if (keys.ContainsKey(name))
                    {
                        mn = notes[keys[name]];
                        mn.length = me.DeltaTime * rate - mn.time;
                        notes[keys[name]] = mn;
                        keys.Remove(name);
                    }
                }

            }

            return notes;
        }

        /// <summary>
        /// Keeps the first note and then each note starting at least minTimeSpan after the last
        /// kept one; times 0, 0.1, 0.3 with 0.2 keep 0 and 0.3. Needs at least one note, since
        /// input[0] is read first.
        /// </summary>
        private static List<MusicNote> FilterNote(List<MusicNote> input, float minTimeSpan)
        {
            List<MusicNote> result = new List<MusicNote>();

            MusicNote pre = input[0];
            for (int i = 0; i < input.Count; i++)
            {
                var note = input[i];
                float timeSpan = note.time - pre.time;
                if (timeSpan >= minTimeSpan || i == 0)
                {
                    pre = note;
                    result.Add(note);
                }
            }

            return result;
        }
    }
}
