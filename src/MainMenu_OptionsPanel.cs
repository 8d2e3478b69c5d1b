/*
 * Lays out the options panel each time it is enabled. When the tutorial flag is not set, the panel
 * is 640 tall and its rows sit higher to make room for the tutorial button. Otherwise the panel is
 * 480 tall and the button is hidden.
 */
using UnityEngine;

public class MainMenu_OptionsPanel : MonoBehaviour {

    public RectTransform panel;

    public RectTransform musicText;
    public RectTransform sfxText;
    public RectTransform vibrationText;

    public RectTransform musicChk;
    public RectTransform sfxChk;
    public RectTransform vibrationChk;

    public GameObject tutorialButton;

    void OnEnable()
    {
        if (Options.instance.PlayTutorial)
            SetupWithoutButton();
        else
            SetupWithButton();
    }

    void SetupWithButton()
    {
        // Only the height changes; the width is kept from the current rect. Each row sits 80
        // higher than in the compact layout (music text 120 to 200, sfx 0 to 80, vibration -120 to
        // -40, and the checkmarks likewise), while the panel grows by 160.
        panel.sizeDelta = new Vector2(panel.rect.width, 640);

        musicText.localPosition = new Vector2(musicText.localPosition.x, 200);
        musicChk.localPosition = new Vector2(musicChk.localPosition.x, 225);
        sfxText.localPosition = new Vector2(sfxText.localPosition.x, 080);
        sfxChk.localPosition = new Vector2(sfxChk.localPosition.x, 090);
        vibrationText.localPosition = new Vector2(vibrationText.localPosition.x, -040);
        vibrationChk.localPosition = new Vector2(vibrationChk.localPosition.x, -048);

        tutorialButton.SetActive(true);
    }

    void SetupWithoutButton()
    {
        panel.sizeDelta = new Vector2(panel.rect.width, 480);

        musicText.localPosition = new Vector2(musicText.localPosition.x, 120);
        musicChk.localPosition = new Vector2(musicChk.localPosition.x, 145);
        sfxText.localPosition = new Vector2(sfxText.localPosition.x, 0);
        sfxChk.localPosition = new Vector2(sfxChk.localPosition.x, 10);
        vibrationText.localPosition = new Vector2(vibrationText.localPosition.x, -120);
        vibrationChk.localPosition = new Vector2(vibrationChk.localPosition.x, -128);

        tutorialButton.SetActive(false);
    }

}
