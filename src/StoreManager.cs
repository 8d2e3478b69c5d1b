using UnityEngine;

/// <summary>
/// Runs the Store scene: opens and closes its panels, shows an upgrade's detail, keeps the outfit
/// buttons in step with the worn outfit and plays the store's sounds.
/// </summary>
public class StoreManager : MonoBehaviour
{
    public static StoreManager instance;

    // One panel per StorePanel value, in its order
    public GameObject[] panels;
    public ItemDetailPanel itemDetailPanel;
    public GameObject[] outfitPages;

    public AudioSource audioSource;
    public AudioClip cashRegisterClip;
    public AudioClip buttonTickClip;

    OutfitItem wornOutfitItem;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A game saved from here resumes in the store.
    /// </summary>
    void Start()
    {
        ScoreManager.Instance.inTheStore = true;
        ScoreManager.Instance.Save();
    }

    public void OpenStorePanel(StorePanel panel)
    {
        panels[(int)panel].SetActive(true);
    }

    public void CloseStorePanel(StorePanel panel)
    {
        panels[(int)panel].SetActive(false);
    }

    public void ShowDetail(UpgradeItem item)
    {
        itemDetailPanel.BindPanelToItem(item);
        OpenStorePanel(StorePanel.Detail);
    }

    /// <summary>
    /// Called with the button of the outfit now worn; the button worn before shows its new text.
    /// </summary>
    public void UpdateOutfitButtons(OutfitItem wornItem)
    {
        if (wornOutfitItem != null && wornOutfitItem != wornItem)
            wornOutfitItem.UpdateText();
        wornOutfitItem = wornItem;
    }

    public void UpdateOutfitButtons(Outfits wornOutfit)
    {
        foreach (GameObject page in outfitPages)
        {
            foreach (OutfitItem item in page.GetComponentsInChildren<OutfitItem>(true))
            {
                if (item.outfit == wornOutfit)
                {
                    item.UpdateText();
                    UpdateOutfitButtons(item);
                    return;
                }
            }
        }
    }

    public void PlayCashRegister()
    {
        audioSource.PlayOneShot(cashRegisterClip);
    }

    public void PlayButtonTick()
    {
        audioSource.PlayOneShot(buttonTickClip);
    }
}
