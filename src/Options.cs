/*
 * Keeps the audio, vibration and tutorial settings in one object that lasts across scenes, stores
 * them in Options.dat with BinaryFormatter, and pushes the audio flags into exposed AudioMixer
 * parameters. Start loads the file and then applies music and sfx. Each toggle flips its flag,
 * applies it where relevant and saves the whole set.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.Audio;

[System.Serializable]
class Options_Data
{
    public bool musicIsEnabled;
    public bool sfxIsEnabled;
    public bool vibrationIsEnabled;

    public bool tutorialHasBeenCompleted;
}

public class Options : MonoBehaviour
{
    public static Options instance;
    private bool musicIsEnabled = true; public bool MusicIsEnabled { get { return musicIsEnabled; } }
    private bool sfxIsEnabled = true; public bool SFXIsEnabled { get { return sfxIsEnabled; } }
    private bool vibrationIsEnabled = true; public bool VibrationIsEnabled { get { return vibrationIsEnabled; } }

    /// <summary>
    /// This flag is not stored. Start derives it from the saved completion flag, and callers may
    /// change it for the current session.
    /// </summary>
    private bool playTutorial = true; public bool PlayTutorial { get { return playTutorial; } set { playTutorial = value; } }
    /// <summary>
    /// Setting this writes Options.dat at once, but PlayTutorial is only recomputed at the next
    /// Start.
    /// </summary>
    private bool tutorialHasBeenCompleted; public bool TutorialHasBeenCompleted { set { tutorialHasBeenCompleted = value; Save(); } }
    /// <summary>
    /// Save does not write this flag.
    /// </summary>
    public bool mainMenuHasAlreadyDisplayed;

    public AudioMixer masterMix;

    void Awake()
    {
        // The first Options object survives scene changes. Any later copy destroys its own
        // GameObject.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        Load();

        // A saved completion flag of true gives playTutorial false. With no file, the flag stays
        // false and the tutorial plays.
        playTutorial = !tutorialHasBeenCompleted;
        
        SetMusic();
        SetSFX();

    }

    void Save()
    {
        // Serialize the class
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create replaces any earlier file, so each save stores all four flags together.
        FileStream file = File.Create(Application.persistentDataPath + "/Options.dat");
        Options_Data data = new Options_Data();
        data.musicIsEnabled = musicIsEnabled;
        data.sfxIsEnabled = sfxIsEnabled;
        data.vibrationIsEnabled = vibrationIsEnabled;
        data.tutorialHasBeenCompleted = tutorialHasBeenCompleted;
        bf.Serialize(file, data);
        file.Close();
    }

    void Load()
    {
        // check and read previously saved options
        if (File.Exists(Application.persistentDataPath + "/Options.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/Options.dat", FileMode.Open);
            Options_Data data;
            try
            {
                data = bf.Deserialize(file) as Options_Data;
            }
            catch (System.Exception e)
            {
                // An unreadable save leaves the default options.
                Debug.Log(e);
                // Returning here skips the field copy below, and the finally block still closes
                // the file.
                return;
            }
            finally
            {
                file.Close();
            }

            musicIsEnabled = data.musicIsEnabled;
            sfxIsEnabled = data.sfxIsEnabled;
            vibrationIsEnabled = data.vibrationIsEnabled;

            tutorialHasBeenCompleted = data.tutorialHasBeenCompleted;

        }
    }

    public bool ToggleMusic()
    {
        musicIsEnabled = !musicIsEnabled;
        SetMusic();
        Save();

        return MusicIsEnabled;
    }

    void SetMusic()
    {
        // -80 dB is the Unity mixer floor, so disabled music is silent on both parameters. When
        // enabled, the main parameter gets -8 and the pass parameter gets 0.
        float MainMixVal = MusicIsEnabled ? -8 : -80;
        float PassMixVal = MusicIsEnabled ? 0 : -80;

        masterMix.SetFloat("musicVol", MainMixVal);
        masterMix.SetFloat("musicPassVol", PassMixVal);

    }


    public bool ToggleSFX()
    {
        sfxIsEnabled = !sfxIsEnabled;
        SetSFX();
        Save();

        return SFXIsEnabled;
    }

    void SetSFX()
    {
        float MainMixVal = SFXIsEnabled ? 3 : -80;
        float PassMixVal = SFXIsEnabled ? 0 : -80;

        masterMix.SetFloat("sfxVol", MainMixVal);
        masterMix.SetFloat("sfxPassVol", PassMixVal);
    }

    public bool ToggleVibration()
    {
        vibrationIsEnabled = !vibrationIsEnabled;

        // Vibration has no mixer setting. The flag is only stored and read through
        // VibrationIsEnabled.
        Save();

        return VibrationIsEnabled;
    }





}
