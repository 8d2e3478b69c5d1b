using UnityEngine;
using UnityEngine.UI;

public class Store_Buy : MonoBehaviour
{
    public Text lootText;
    public Text descriptionText;

    Button button;
    Image image;
    StoreButtons btnRef;

	void Start ()
    {
        button = GetComponent<Button>();
        image = GetComponent<Image>();
	}
	
	/// <summary>
	/// Only one store item keeps its confirmation mark at a time; the mark moves to the new item.
	/// </summary>
	public void ActivateButton(StoreButtons callingBtn)
    {
        button.enabled = true;
        image.enabled = true;

        //this is because we no longer have a parent panel which closes itself when we open a new store page
        //which means the confirmation mark for the previous store item sticks around looking like we bought 
        //  BOTH items
        if (btnRef != null) btnRef.SetConfirmationMark(false);

        btnRef = callingBtn;
        btnRef.SetConfirmationMark(true);
    }

    public void DeactivateButton()
    {
        if (btnRef != null) btnRef.SetConfirmationMark(false);
        button.enabled = false;
        image.enabled = false;
        btnRef = null;
    }

    void OnEnable()
    {
        // Values above 100 get thousands separators, for example 12500 becomes 12,500.
        int loot = (int)ScoreManager.Instance.totalLoot;
        if (lootText != null)
        {
            lootText.text = "Loot: $" + (loot > 100? loot.ToString("0,0") : loot.ToString());
        }
    }

    /// <summary>
    /// Leaving the store page clears the pending selection, so reopening it never shows a stale
    /// confirmation.
    /// </summary>
    void OnDisable()
    {
        DeactivateButton();
        descriptionText.text = string.Empty;
    }

    /// <summary>
    /// Must follow ActivateButton; btnRef is null after any deactivation.
    /// </summary>
    public void BuyItem()
    {
        StoreManager.instance.PlayCashRegister();
        btnRef.ConfirmPurchase();

        int loot = (int)ScoreManager.Instance.totalLoot;
        if (lootText != null)
        {
            lootText.text = "Loot: $" + (loot > 100? loot.ToString("0,0") : loot.ToString());
        }

        DeactivateButton();
    }
}
