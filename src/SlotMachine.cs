/*
 * Runs a slot-machine screen that spends badges on a random outfit. PlaySlots checks and deducts
 * the cost, picks the outfit and its sprite, and starts one coroutine per reel. Each reel spins
 * longer than the one before, and the last reel starts AwardOutfit. AwardOutfit grants the outfit
 * only if it is not already owned, then CelebrateWinOrLoss plays the result. Every reel ends on
 * the same sprite. Start must run first to collect the reel components and the outfit items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SlotMachine : MonoBehaviour
{
    public const int SLOT_COST = 50;
    public Button arm;
    public GameObject backButton;
    public float baseReelTime = 3f;
    /// <summary>
    /// Reel i spins baseReelTime + incrementalReelTime * i seconds, so the defaults give 3, 3.5 and
    /// 4 seconds for three reels.
    /// </summary>
    public float incrementalReelTime = 0.5f;
    public GameObject[] outfitPages, reels;
    public AudioClip winnerClip, loserClip;

    public Image winSign;
    public Text costText;

    public AudioSource mainSource, reelSource;
    Animator[] reelAnimators;
    Image[] reelImages;
    List<OutfitItem> outfitItems = new List<OutfitItem>();
    Outfits outfitToWin;
    Sprite outfitSprite;

    // Use this for initialization
    void Start()
    {
        reelAnimators = new Animator[reels.Length];
        reelImages = new Image[reels.Length];
        winSign.enabled = false;

        costText.text = SLOT_COST.ToString() + " Badges To Play";
        costText.enabled = true;

        for (int i = 0; i < reels.Length; i++)
        {
            reelAnimators[i] = reels[i].GetComponent<Animator>();
            // Each reel's child "Image" shows the result and stays hidden until that reel stops.
            reelImages[i] = reels[i].transform.FindChild("Image").GetComponent<Image>();
            reelImages[i].enabled = false;
        }

        foreach (GameObject go in outfitPages)
        {
            OutfitItem[] items = go.GetComponentsInChildren<OutfitItem>();
            foreach (OutfitItem item in items)
            {
                outfitItems.Add(item);
            }
        }
    }

    public void PlaySlots()
    {
        // If the player has too few badges, nothing happens and no state changes.
        if (ItemsInventory.instance.badges < SLOT_COST) { return; }

        // The back button and the arm stay disabled while spinning. AwardOutfit turns them back
        // on.
        backButton.SetActive(false);
        arm.interactable = false;
        foreach (Image im in reelImages)
        {
            im.enabled = false;
        }
        winSign.enabled = false;
        costText.enabled = false;

        ItemsInventory.instance.badges -= SLOT_COST;
        PickOutfitToWin();
        StartSpinningReels();
    }

    void PickOutfitToWin()
    {
        // Random.Range with int arguments excludes its maximum, so it gives 0 to count - 1. The
        // loop rerolls value 0 and Robin_Red until it gets another outfit.
        int outfitCount = System.Enum.GetValues(typeof(Outfits)).Length;
        Outfits ranOutfit = (Outfits)Random.Range(0, outfitCount);
        while ((int)ranOutfit == 0 || ranOutfit == Outfits.Robin_Red)
        {
            ranOutfit = (Outfits)Random.Range(0, outfitCount);
        }
        outfitToWin = ranOutfit;

        // If no item matches, outfitSprite keeps whatever it held before.
        foreach (OutfitItem item in outfitItems)
        {
            if (outfitToWin == item.outfit)
            {
                outfitSprite = item.transform.FindChild("Image").GetComponent<UISpriteLoader>().LoadSprite();
                break;
            }
        }
    }

    void StartSpinningReels()
    {
        reelSource.Play();
        for (int i = 0; i < reels.Length; i++)
        {
            StartCoroutine(SpinReel(i));
        }
    }

    IEnumerator SpinReel(int reelID)
    {
        float secondsToSpin = baseReelTime + incrementalReelTime * reelID;
        reelAnimators[reelID].SetTrigger("Spin");
        yield return new WaitForSeconds(secondsToSpin);
        reelAnimators[reelID].SetTrigger("Stop");
        reelImages[reelID].sprite = outfitSprite;
        reelImages[reelID].enabled = true;

        // Only the reel with the highest index starts the award. With a positive increment, that
        // reel has the longest wait.
        if (reelID == reels.Length - 1)
        {
            StartCoroutine(AwardOutfit());
        }
    }

    IEnumerator AwardOutfit()
    {
        bool won = false;
        reelSource.Stop();
        yield return new WaitForSeconds(0.3f);
        // Getting an outfit already owned counts as a loss, and the badges stay spent.
        if (!OutfitManager.DoIOwn(outfitToWin))
        {
            OutfitManager.AddOutfitToOwnedOutfits(outfitToWin);
            OutfitManager.ChangeOutfit(outfitToWin);
            won = true;
        }
        yield return new WaitForSeconds(0.4f);
        StartCoroutine(CelebrateWinOrLoss(won));
        // The arm becomes usable again only if the remaining badges cover another play.
        if (ItemsInventory.instance.badges >= SLOT_COST)
        {
            arm.interactable = true;
        }
        backButton.SetActive(true);
    }

    IEnumerator CelebrateWinOrLoss(bool won)
    {
        if (won)
        {
            mainSource.PlayOneShot(winnerClip);
            // winSign starts off, so four toggles show it on, off, on, off, and then it is forced
            // on.
            for (int i = 0; i < 4; i++)
            {
                winSign.enabled = !winSign.enabled;
                yield return new WaitForSeconds(0.3f);
            }
            winSign.enabled = true;
        }
        else
        {
            mainSource.PlayOneShot(loserClip);
        }
    }

    /// <summary>
    /// Hides the results, returns the reel animators to Idle and shows the cost again.
    /// </summary>
    public void Reset()
    {
        foreach (Image im in reelImages)
        {
            im.enabled = false;
        }

        foreach (Animator anim in reelAnimators)
        {
            anim.SetTrigger("Idle");
        }

        winSign.enabled = false;
        costText.enabled = true;
    }

}
