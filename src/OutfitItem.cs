/*
 * Drives one outfit button in the store. Its label reads Worn for the current outfit, is blank for
 * an owned outfit, and otherwise shows the store price. Pressing an owned, unworn outfit puts it
 * on and asks StoreManager to refresh the buttons. Pressing an unowned outfit starts a payment
 * request under the outfit's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutfitItem : MonoBehaviour
{
	public Outfits outfit;

	public Text buttonText;

    void OnEnable()
    {
        UpdateText();

        if (OutfitManager.AmIWearing(outfit))
			StoreManager.instance.UpdateOutfitButtons(this);
    }

    public void UpdateText()
    {
		string textToShow;

		if (OutfitManager.AmIWearing(outfit))
			textToShow = "Worn";
		else if (OutfitManager.DoIOwn(outfit))
			textToShow = string.Empty;
		else
			textToShow = IAPManager.GetPrice(outfit.ToString());

		buttonText.text = textToShow;
    }

    public void OnButtonPress()
    {
 		if (OutfitManager.DoIOwn(outfit))
		{
			if(!OutfitManager.AmIWearing(outfit))
			{
				OutfitManager.ChangeOutfit(outfit);

				UpdateText();

				StoreManager.instance.UpdateOutfitButtons(this);

				StoreManager.instance.PlayButtonTick();
			}
		}
		else
		{
			IAPPlugin.InitiatePaymentRequest(outfit.ToString());
		}
	}
}
