using UnityEngine;

/// <summary>
/// The level's music source; the scene starts its own track, and a boss can switch to another.
/// </summary>
public class MainLevelMusic : MonoBehaviour
{
    public static MainLevelMusic music;

    public AudioClip[] tracks;

    AudioSource source;

    void Awake()
    {
        music = this;
        source = GetComponent<AudioSource>();
    }

    public void PlaySpecificTrack(string trackName)
    {
        foreach (AudioClip track in tracks)
        {
            if (track.name == trackName)
            {
                source.clip = track;
                source.Play();
                return;
            }
        }
        Debug.Log("Unknown track: " + trackName);
    }
}
