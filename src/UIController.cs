/*
 * Manages the in-level HUD panels for TNT, lives, loot, badges and health. It slides each panel in
 * from its side on request and slides all of them out after displayTime seconds without a new
 * request, unless safeIsNearby holds them. Each panel is wrapped in a MovingElement and tracked in
 * lists for moving in, moving out and currently displayed, plus a scratch list for removals after
 * iteration. Left and right counters stack visible panels vertically so they do not overlap. The
 * shown texts are refreshed from ScoreManager and ItemsInventory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; if more than one exists, the last one to awaken is
    /// stored.
    /// </summary>
    public static UIController instance;

    public GameObject tntDisplay;
    public GameObject livesDisplay;
    public GameObject lootDisplay;
    public GameObject badgeDisplay;
    public GameObject healthDisplay;
    public Image livesImage;

    /// <summary>
    /// Vertical step between stacked panels on the left and right sides.
    /// </summary>
    public float leftOffset;
    public float rightOffset;
    /// <summary>
    /// Distance from the centre that panels slide out to; HideElement picks the sign for each side.
    /// </summary>
    public float offscreenXPosition;

    /// <summary>
    /// Distance passed to MoveIn and MoveOut each frame; it is not scaled by frame time, so speed
    /// depends on frame rate.
    /// </summary>
    public float speedIn;
    public float speedOut;
    public float displayTime;

    public Sprite robLives;
    public Sprite robinLives;

    public AudioClip extraLifeAudio;

    /// <summary>
    /// While true, displayed panels are not sent out even after hideTime has passed.
    /// </summary>
    [HideInInspector]
    public bool safeIsNearby;

    #region Private Variables

    //The UI Displays
    Text tntText;
    Text livesText;
    Text lootText;
    Text badgeText;

    //The Elements Setup
    Dictionary<MainLevelUI, MovingElement> elements = new Dictionary<MainLevelUI, MovingElement>();
    /// <summary>
    /// Together with the two lists below, these partition panel state. A panel can be both
    /// displayed and moving.
    /// </summary>
    List<MovingElement> elementsMovingIn = new List<MovingElement>();
    List<MovingElement> elementsMovingOut = new List<MovingElement>();
    List<MovingElement> elementsCurrentlyDisplayed = new List<MovingElement>();
    /// <summary>
    /// Holds entries to drop from a moving list after its loop, because a list cannot change while
    /// foreach iterates it. It is cleared after each use.
    /// </summary>
    List<MovingElement> elementsToRemove = new List<MovingElement>();

    //The Display Counters & Timers
    int rightCount = 0;
    /// <summary>
    /// Number of panels occupying each side, used as the stacking index. It rises when a panel is
    /// shown and falls in HideElement.
    /// </summary>
    int leftCount = 0;
    /// <summary>
    /// Time.time after which displayed panels begin moving out; each DisplayElement call pushes it
    /// forward.
    /// </summary>
    float hideTime;
    /// <summary>
    /// While true, Update slides the health and lives panels down until health reaches its resting
    /// position.
    /// </summary>
    bool displayHealthAndLives;

    #endregion


    #region Unity Functions

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Caches each panel's child Text named Text and wraps every panel in a MovingElement, with
    /// loot and health on the left and the rest on the right. Later lookups by MainLevelUI depend
    /// on these dictionary entries. TNT and badges are parked 200 right of their anchors, and loot
    /// 200 left.
    /// </summary>
    void Start()
    {
        //Set the Display Text
        tntText = tntDisplay.transform.FindChild("Text").GetComponent<Text>();
        livesText = livesDisplay.transform.FindChild("Text").GetComponent<Text>();
        lootText = lootDisplay.transform.FindChild("Text").GetComponent<Text>();
        badgeText = badgeDisplay.transform.FindChild("Text").GetComponent<Text>();

        //Add the Elements ot the Dictionary
        elements.Add(MainLevelUI.TNT, new MovingElement(tntDisplay, false));
        elements.Add(MainLevelUI.Lives, new MovingElement(livesDisplay, false));
        elements.Add(MainLevelUI.Loot, new MovingElement(lootDisplay, true));
        elements.Add(MainLevelUI.Badges, new MovingElement(badgeDisplay, false));
        elements.Add(MainLevelUI.Health, new MovingElement(healthDisplay, true));

        //Position the Displays Off-Screen
        Vector3 right = new Vector3(200f, 0, 0);
        Vector3 left = new Vector3(-200f, 0, 0);

        tntDisplay.transform.GetComponent<RectTransform>().anchoredPosition = right;
        lootDisplay.transform.GetComponent<RectTransform>().anchoredPosition = left;
        badgeDisplay.transform.GetComponent<RectTransform>().anchoredPosition = right;

        // The lives icon follows the worn outfit: any outfit whose name starts with Robin gets the
        // Robin sprite.
        livesImage.sprite = (OutfitManager.OutfitCurrentlyWorn.ToString().StartsWith("Robin")) ? robinLives : robLives;

        UpdateElements();
    }

    void Update()
    {
        // Health and lives move down by 2 each frame. Once health's y is at or below -5, they snap
        // to (10, -8) and (0, 0) and the slide ends.
        if (displayHealthAndLives)
        {
            elements[MainLevelUI.Health].transform.Translate(Vector3.down * 2f);
            elements[MainLevelUI.Lives].transform.Translate(Vector3.down * 2f);

            if (elements[MainLevelUI.Health].transform.anchoredPosition.y <= -5)
            {
                elements[MainLevelUI.Health].transform.anchoredPosition = new Vector3(10, -8, 0);
                elements[MainLevelUI.Lives].transform.anchoredPosition = Vector3.zero;
                displayHealthAndLives = false;
            }
        }

        //Update Ammo Displays
        if (elementsCurrentlyDisplayed.Contains(elements[MainLevelUI.TNT]))
            UpdateElements();

        //Move Elements In
        foreach (MovingElement tempElement in elementsMovingIn)
        {
            // Each frame a panel moving in shifts by speedIn toward the centre. Once within 5 of x
            // 0, it is snapped to 0 and queued for removal from the moving-in list.
            tempElement.MoveIn(speedIn);

            //If the Element is at the Expected Position, remove it from the List
            if (Mathf.Abs(tempElement.transform.anchoredPosition.x) <= 5f)
            {
                tempElement.transform.anchoredPosition = new Vector3(0, tempElement.transform.anchoredPosition.y);
                elementsToRemove.Add(tempElement);
            }
        }

        foreach (MovingElement tempElement in elementsToRemove)
            elementsMovingIn.Remove(tempElement);

        elementsToRemove.Clear();


        //Move Elements Back Out
        if (hideTime <= Time.time && !safeIsNearby && elementsCurrentlyDisplayed.Count != 0 && elementsMovingOut.Count == 0)
            elementsMovingOut.AddRange(elementsCurrentlyDisplayed);

        // Panels start leaving only when hideTime has passed, no safe is nearby, something is
        // shown and nothing is already moving out; then all displayed panels leave together. Each
        // one moves by speedOut and is hidden once its distance from the centre is within 10 of
        // offscreenXPosition's magnitude.
        foreach (MovingElement tempElement in elementsMovingOut)
        {
            tempElement.MoveOut(speedOut);

            // Comparing magnitudes lets one check serve left panels at negative x and right panels
            // at positive x. For example, x -195 against an offscreen value of 200 gives 5, which
            // passes.
            if (Mathf.Abs(Mathf.Abs(tempElement.transform.anchoredPosition.x) - Mathf.Abs(offscreenXPosition)) <= 10)
                HideElement(tempElement);
        }

        foreach (MovingElement tempElement in elementsToRemove)
            elementsMovingOut.Remove(tempElement);

        elementsToRemove.Clear();
    }
    #endregion


    #region Public Functions

    /// <summary>
    /// Starts the downward slide for health and lives and takes one stacking slot on each side, so
    /// panels shown afterwards are placed below them.
    /// </summary>
    public void DisplayHealthAndLives()
    {
        displayHealthAndLives = true;
        leftCount++;
        rightCount++;
    }

    /// <summary>
    /// Refreshes the texts, then shows the requested panel if it is not already on screen. In every
    /// case it reverses any panels that are leaving and restarts the hide timer.
    /// </summary>
    public void DisplayElement(MainLevelUI elementID)
    {
        UpdateElements();

        MovingElement elementToDisplay = elements[elementID];

        if (!elementsCurrentlyDisplayed.Contains(elementToDisplay))
        {
            elementToDisplay.element.SetActive(true);

            //Each Element needs a unique vertical position to avoid overlapping
            float verticalPosition = (elementToDisplay.displayedOnLeft) ? leftOffset * leftCount : rightOffset * rightCount;
            elementToDisplay.SetVerticalPosition(-verticalPosition);

            elementsMovingIn.Add(elementToDisplay);
            elementsCurrentlyDisplayed.Add(elementToDisplay);

            if (elementToDisplay.displayedOnLeft)
                leftCount++;
            else
                rightCount++;
        }

        //Stop and Reverse Any Elements that Are Still Moving Out
        if (elementsMovingOut.Count != 0)
        {
            // Panels caught mid-exit join the moving-in list and travel back toward x 0 from where
            // they are.
            elementsMovingIn.AddRange(elementsMovingOut);
            elementsMovingOut.Clear();
        }

        hideTime = Time.time + displayTime;
    }

    #endregion


    #region Private Functions

    /// <summary>
    /// Snaps the panel to the offscreen x on its own side (negative for left), removes it from the
    /// displayed list, deactivates it and frees its stacking slot. It is queued in elementsToRemove
    /// because Update is still iterating elementsMovingOut.
    /// </summary>
    void HideElement(MovingElement elementToHide)
    {
        elementToHide.transform.anchoredPosition = new Vector3(offscreenXPosition * ((elementToHide.displayedOnLeft) ? -1 : 1), elementToHide.transform.anchoredPosition.y);
        elementsToRemove.Add(elementToHide);
        elementsCurrentlyDisplayed.Remove(elementToHide);

        elementToHide.Deactivate();

        if (elementToHide.displayedOnLeft)
            leftCount--;
        else
            rightCount--;
    }

    /// <summary>
    /// Called at start, on each display request, on a one-up, and every frame while the TNT panel
    /// is displayed, so the TNT count stays current.
    /// </summary>
    void UpdateElements()
    {
        badgeText.text = ItemsInventory.instance.badges.ToString();

        //Don't include the temporary bonus life in the count
        int livesToShow = (int)ScoreManager.Instance.Lives - 1;
        livesText.text = livesToShow.ToString();

        tntText.text = ItemsInventory.instance.tntCount.ToString();

        float lootScoredValue = ScoreManager.Instance.lootScored;
        // Thousands separators without a padding zero; zero gets a plain ToString.
        string lootText = (lootScoredValue != 0) ? lootScoredValue.ToString("#,0") : lootScoredValue.ToString();
        this.lootText.text = "$" + lootText;
    }

    public void GetOneUp()
    {
        UpdateElements();

        AudioController.instance.PlayFX(extraLifeAudio);
        StartCoroutine(FlashOneUp());
    }

    /// <summary>
    /// Toggles the lives panel 20 times at 0.03 second intervals, about 0.6 seconds in total, then
    /// forces it active, which leaves it shown even if it was hidden before.
    /// </summary>
    IEnumerator FlashOneUp()
    {
        for (int i = 0; i < 20; i++)
        {
            yield return new WaitForSeconds(0.03f);
            livesDisplay.SetActive(!livesDisplay.activeInHierarchy);
        }

        livesDisplay.SetActive(true);
    }

    void OnDestroy()
    {
        instance = null;
    }

    #endregion

    /// <summary>
    /// Pairs a panel with its RectTransform and the side it enters from. All movement goes through
    /// Translate on that RectTransform.
    /// </summary>
    private class MovingElement
    {
        public GameObject element;
        public RectTransform transform;

        public bool displayedOnLeft;

        public MovingElement(GameObject _element, bool _displayedOnLeft)
        {
            element = _element;
            displayedOnLeft = _displayedOnLeft;
            transform = element.GetComponent<RectTransform>();
        }

        public void SetVerticalPosition(float verticalOffset)
        {
            // Only y changes; the current x is kept so a panel can be restacked wherever it is
            // horizontally.
            transform.anchoredPosition = new Vector3(transform.anchoredPosition.x, verticalOffset);
        }

        public void MoveIn(float speed)
        {
            //The Left display needs to move Right, and vice versa
            //So the startPosition determines which Direction Modifier to use
            Vector3 direction = ((displayedOnLeft) ? Vector3.right : Vector3.left) * speed;
            transform.Translate(direction);
        }

        public void MoveOut(float speed)
        {
            //The Left display needs to move Left, and vice versa
            //So the startPosition determines which Direction Modifier to use
            Vector3 direction = ((displayedOnLeft) ? Vector3.left : Vector3.right) * speed;
            transform.Translate(direction);
        }

        public void Deactivate()
        {
            element.SetActive(false);
        }

    }


}
