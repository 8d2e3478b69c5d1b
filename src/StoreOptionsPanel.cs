/*
 * At Start, hides every object listed for the iOS interface and shows every one listed for
 * Android, whatever platform the game runs on.
 */
using UnityEngine;

public class StoreOptionsPanel : MonoBehaviour
{
    public GameObject[] iOSInterface, androidInterface;

    // Use this for initialization
    void Start()
    {
        foreach (GameObject go in iOSInterface)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in androidInterface)
        {
            go.SetActive(true);
        }
    }
}
