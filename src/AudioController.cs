using UnityEngine;

/// <summary>
/// Plays the sound effects and voices of the scene it is in through its own sources.
/// </summary>
public class AudioController : MonoBehaviour
{
    public static AudioController instance;

    public AudioSource fxSource;
    public AudioSource loopSource;
    public AudioSource voxSource;
    public AudioSource bossVoxSource;
    public AudioClip gunshotClip;

    void Awake()
    {
        instance = this;
    }

    public void PlayFX(AudioClip clip)
    {
        fxSource.PlayOneShot(clip);
    }

    public void PlayFXLoop(AudioClip clip)
    {
        loopSource.clip = clip;
        loopSource.loop = true;
        loopSource.Play();
    }

    public void StopFXLoop()
    {
        loopSource.Stop();
    }

    public void PlayGunshot()
    {
        fxSource.PlayOneShot(gunshotClip);
    }

    public void PlayCharacterVox(AudioClip clip)
    {
        voxSource.PlayOneShot(clip);
    }

    /// <summary>
    /// A boss says one line at a time: a new line cuts off the one playing.
    /// </summary>
    public void PlayBossVox(AudioClip clip)
    {
        bossVoxSource.clip = clip;
        bossVoxSource.Play();
    }
}
