/*
 * Holds the current state of the on-screen controls as public flags that other code polls, set by
 * UI press and release events through ButtonPressed and ButtonReleased. Each frame, Update shows
 * or hides the control panel, the safe button and the up button from flags that other components
 * set, and picks the safe button's sprite. Locking input clears every flag and stops both event
 * handling and these visibility updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputController : MonoBehaviour 
{
    #region Public Variables
    /// <summary>
    /// Set in Awake, so the most recent instance to wake is the one reachable through this field.
    /// </summary>
    public static InputController inputController;
    bool inputIsLocked;
    public bool InputIsLocked
    {
        get { return inputIsLocked; }
        set 
        {
            inputIsLocked = value;
            // Clearing on lock keeps a held button from staying true while input is ignored.
            if (value) { ReleaseAllInputs(); }
        }
    }

    public bool hidePanel;
    public bool useKeyboardInput;

    public GameObject controlPanel;

    public Sprite openSafeSprite;
    public Sprite explodeSafeSprite;
    public GameObject openSafeButton;
    public GameObject upButton;
    Image openSafeImage;

    public bool up;
    public bool down;
    public bool left;
    public bool right;
    public bool shoot;
    public bool jump;
    public bool openSafe;
    public bool explodeSafe;
    #endregion

    #region Forced Inspector Values
    [HideInInspector]
    public bool safeCanBeOpened;
    [HideInInspector]
    public bool safeCanBeExploded;
    [HideInInspector]
    public bool ladderCanBeClimbed;
    #endregion

    #region Private Variables
    bool safeButtonIsVisible = true;
    #endregion

    #region Unity Methods
    void Awake()
    {
        inputController = this;
    }

    void Start()
    {
        // Cached here because ToggleSafeButton swaps this image's sprite whenever the button is
        // shown or hidden.
        openSafeImage = openSafeButton.transform.FindChild("ChildImage").GetComponent<Image>();
    }

    void Update()
    {
        if (inputIsLocked) { return; }

        if (controlPanel != null)
        {
            if (hidePanel && controlPanel.activeInHierarchy) { controlPanel.SetActive(false); }
            else if (!hidePanel && !controlPanel.activeInHierarchy) { controlPanel.SetActive(true); }
        }
        // && binds tighter than ||, so the button toggles only when its visibility disagrees with
        // whether any safe action is available. For example, safeCanBeOpened true with the button
        // hidden shows it, and both flags false with the button visible hides it.
        if ((safeCanBeOpened || safeCanBeExploded) && !safeButtonIsVisible || !safeCanBeOpened && !safeCanBeExploded && safeButtonIsVisible) { ToggleSafeButton(); }
        if (upButton != null)
        {
            if (ladderCanBeClimbed && !upButton.activeInHierarchy)
            {
                upButton.SetActive(true);
            }
            else if (!ladderCanBeClimbed && upButton.activeInHierarchy)
            {
                // up is cleared before hiding the button, so a press held when the ladder leaves
                // range does not stay true, since the hidden button can send no release.
                up = false;
                upButton.SetActive(false);
            }
        }
    }
    #endregion

    #region Private Methods
    void ToggleSafeButton()
    {
        if (openSafeButton == null) { return; }

        // The open sprite is assigned last, so it wins when the safe can be both opened and
        // exploded.
        if (safeCanBeExploded) { openSafeImage.sprite = explodeSafeSprite;  }
        if (safeCanBeOpened) { openSafeImage.sprite = openSafeSprite; }
        safeButtonIsVisible = !safeButtonIsVisible;
        openSafeButton.SetActive(safeButtonIsVisible);
    }
    #endregion

    #region Public Methods
    public void ButtonPressed(InputButtons buttonVal)
    {
        HandleButtonEvents(buttonVal, true);
    }

    public void ButtonReleased(InputButtons buttonVal)
    {
        HandleButtonEvents(buttonVal, false);
    }

    void HandleButtonEvents(InputButtons button, bool buttonIsPressed)
    {
        if (inputIsLocked) { return; }

        switch (button)
        {
            case InputButtons.Left:
                left = buttonIsPressed;
                break;
            case InputButtons.Right:
                right = buttonIsPressed;
                break;
            case InputButtons.Up:
                up = buttonIsPressed;
                break;
            case InputButtons.Down:
                down = buttonIsPressed;
                break;
            case InputButtons.Shoot:
                shoot = buttonIsPressed;
                break;
            case InputButtons.Jump:
                jump = buttonIsPressed;
                break;
            case InputButtons.OpenSafe:
                // A press sets only one of the two flags, preferring open over explode; with
                // neither allowed, the press is ignored.
                if (safeCanBeOpened) { openSafe = buttonIsPressed; }
                else if (safeCanBeExploded) { explodeSafe = buttonIsPressed; }
                // A release clears both, even after the player has left the safe.
                if (!buttonIsPressed) { openSafe = explodeSafe = false; }
                break;
            default:
                print("Unknown button");
                break;
        }
    }

    public void ReleaseAllInputs()
    {
        up = down = left = right = shoot = jump = openSafe = explodeSafe = false;
    }
    #endregion
}
