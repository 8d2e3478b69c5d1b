/// <summary>
/// The store button of the UpgradeItem on the same object: selecting it shows the item's
/// description and cost and, when the item can be bought, readies the buy button.
/// </summary>
public class UpgradeButton : StoreButtons
{
    public Store_Buy buyButton;

    public void OnButtonPress()
    {
        PlaySound();
        ItemInfo info = GetComponent<UpgradeItem>().GetInfo();
        SetDescriptionText(info.description);
        SetCostText(info.cost);
        if (info.canBePurchased)
            buyButton.ActivateButton(this);
        else
            buyButton.DeactivateButton();
    }

    public override void ConfirmPurchase()
    {
        UpgradeItem item = GetComponent<UpgradeItem>();
        item.ConfirmPuchase();
        ItemInfo info = item.GetInfo();
        SetDescriptionText(info.description);
        SetCostText(info.cost);
    }
}
