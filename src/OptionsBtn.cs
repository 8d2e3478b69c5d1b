/*
 * Links one options button to Options. At start the checkmark shows the stored music, sound effect
 * or vibration setting. A press toggles that setting and shows the returned state, or, for the
 * tutorial option, sets the tutorial flag; a tick sound plays after every press.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsBtn : MonoBehaviour
{
    public OptionVals optionVal;
    public Image checkMark;
    public AudioSource tickSource;

    void Start()
    {
        // The tutorial option has no case here, so its checkmark keeps whatever state the scene
        // gives it.
        switch (optionVal)
        {
            case OptionVals.Music: checkMark.enabled = Options.instance.MusicIsEnabled; break;
            case OptionVals.SFX: checkMark.enabled = Options.instance.SFXIsEnabled; break;
            case OptionVals.Vibration: checkMark.enabled = Options.instance.VibrationIsEnabled; break;
        }
    }

    public void ButtonWasPressed()
    {
        switch (optionVal)
        {
            case OptionVals.Music: checkMark.enabled = Options.instance.ToggleMusic(); break;
            case OptionVals.SFX: checkMark.enabled = Options.instance.ToggleSFX(); break;
            case OptionVals.Vibration: checkMark.enabled = Options.instance.ToggleVibration(); break;
            case OptionVals.Tutorial: Options.instance.PlayTutorial = true; break;
        }

        tickSource.Play();
    }
}
