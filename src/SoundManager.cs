/*
 * Keeps the first instance as the shared player. Each public method passes its clip to Play, which
 * plays it once through audioSource only while Configuration reports sound on.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds while sound is on.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource audioSource;
    public AudioClip gameButton;
    public AudioClip ding;
    public AudioClip star;

    void Awake()
    {
        // Later copies are neither registered nor destroyed.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void PlayGameButton()
    {
        Play(gameButton);
    }

    public void PlayDing()
    {
        Play(ding);
    }

    public void PlayStar()
    {
        Play(star);
    }

    void Play(AudioClip clip)
    {
        if (Configuration.instance.SoundIsOn())
            audioSource.PlayOneShot(clip);
    }
}
