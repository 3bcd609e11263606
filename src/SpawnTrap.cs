using System.Collections.Generic;
using ElnoVo;
using UnityEngine;

/// <summary>
/// Builds the level from the level's MIDI notes: a note at time t stands at
/// x = (t + delayTime) * forwardSpeed, with one trap a little after it.
/// </summary>
public class SpawnTrap : MonoBehaviour
{
    public static SpawnTrap instance;

    public GameObject trap;
    public GameObject tapEffect;
    public float destinationX;

    List<MusicNote> notes;
    bool[] hit;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Configuration config = Configuration.instance;
        notes = MidiReader.Read(config.playingLevel);
        hit = new bool[notes.Count];
        foreach (MusicNote note in notes)
        {
            Vector3 position = new Vector3(GetX(note) + config.distanceBeforeJump, 0, 0);
            Instantiate(trap, position, trap.transform.rotation).SetActive(true);
        }
        destinationX = GetX(notes[notes.Count - 1]) + config.GetJumpDistance();
    }

    float GetX(MusicNote note)
    {
        return (note.time + Configuration.instance.delayTime) * GameManager.instance.forwardSpeed;
    }

    /// <summary>
    /// The command of the next note ahead of x: tone 0 jumps, a higher tone double-jumps, a lower one holds.
    /// </summary>
    public CommandAction GetCommand(float x)
    {
        foreach (MusicNote note in notes)
        {
            if (GetX(note) >= x)
            {
                if (note.tone == 0)
                    return CommandAction.Jump;
                return note.tone > 0 ? CommandAction.DoubleJump : CommandAction.Hold;
            }
        }
        return CommandAction.Jump;
    }

    /// <summary>
    /// The position of a note not yet hit within tapPrecision of x, now marked hit; else zero.
    /// </summary>
    public Vector3 GetMusicNote(float x)
    {
        for (int i = 0; i < notes.Count; i++)
        {
            if (!hit[i] && Mathf.Abs(GetX(notes[i]) - x) <= Configuration.instance.tapPrecision)
            {
                hit[i] = true;
                return new Vector3(GetX(notes[i]), 0, 0);
            }
        }
        return Vector3.zero;
    }

    public void ActiveTapEffect(Vector3 position, Quaternion rotation)
    {
        GameObject effect = Instantiate(tapEffect, position, rotation);
        effect.SetActive(true);
        Destroy(effect, 0.5f);
    }

    public float GetPercentCompleted(float x)
    {
        return Mathf.Clamp01(x / destinationX);
    }

    public int GetMusicPointCount()
    {
        return notes.Count;
    }
}
