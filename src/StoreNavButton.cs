/*
 * Hands its assigned panel to the StoreManager singleton to open or close.
 */
using UnityEngine;

public class StoreNavButton : MonoBehaviour
{
    public StorePanel panel;

    public void OpenPanel()
    {
        StoreManager.instance.OpenStorePanel(panel);
    }

    public void ClosePanel()
    {
        StoreManager.instance.CloseStorePanel(panel);
    }
}
