/*
 * Fills a detail panel from the ItemInfo of the bound UpgradeItem. The buy button shows only when
 * the item can be purchased, and the sprite is the one whose name equals the item title. After a
 * purchase the panel refreshes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ItemDetailPanel : MonoBehaviour {

    public Image image;
    public Text title;
    public Text cost;
    public Text description;
    public GameObject buyButton;

    public Sprite[] upgradeImages;

	UpgradeItem boundItem;

	public void BindPanelToItem(UpgradeItem itemToBindTo)
	{
		boundItem = itemToBindTo;

		UpdatePanel();
	}

	void UpdatePanel()
	{
		ItemInfo temp = boundItem.GetInfo();

		title.text = temp.title;
		cost.text = temp.cost;
		description.text = temp.description;
		buyButton.SetActive(temp.canBePurchased);

        // If no sprite name matches the title, the previously shown image stays.
        foreach (Sprite tempSprite in upgradeImages)
        {
            if(tempSprite.name == temp.title)
            {
                image.sprite = tempSprite;
                break;
            }
        }
	}

    void PurchaseButtonPressed()
    {
		boundItem.ConfirmPuchase();

        UpdatePanel();
    }
}
