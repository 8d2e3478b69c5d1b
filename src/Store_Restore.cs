/*
 * Asks IAPPlugin to restore purchases on a device. In the Windows or macOS editor it only prints a
 * notice.
 */
using UnityEngine;

public class Store_Restore : MonoBehaviour
{
    public void RestorePurchases()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) { print("This can only be tested on the device. #EDITOR MESSAGE ONLY#"); }
        else
        {
            IAPPlugin.RestorePurchases();
        }
    }
}
