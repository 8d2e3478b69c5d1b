/*
 * Base class for store item buttons. Start caches the inventory and score singletons and finds the
 * child ConfirmationMark and CostText components. Subclasses implement ConfirmPurchase.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class StoreButtons : MonoBehaviour
{
    public int cost = 20000;
    public Text descriptionText;

    protected ItemsInventory inventory;
    protected ScoreManager score;

    Text costText;
    Image confirmationMark;

    protected void Start()
    {
        inventory = ItemsInventory.instance;
        score = ScoreManager.Instance;
        // If either child is missing, FindChild returns null and GetComponent throws. The mark and
        // cost helpers depend on these lookups.
        confirmationMark = transform.FindChild("ConfirmationMark").GetComponent<Image>();
        costText = transform.FindChild("CostText").GetComponent<Text>();
    }

    protected void PlaySound()
    {
        StoreManager.instance.PlayButtonTick();
    }

    public void SetConfirmationMark(bool markIsActive)
    {
        confirmationMark.enabled = markIsActive;
    }

    protected void SetCostText(string newText)
    {
        costText.text = newText;
    }

    protected void SetDescriptionText(string newText)
    {
        descriptionText.text = newText;
    }

    public abstract void ConfirmPurchase();
}
