/*
 * Shows the most common cause of death in the Text component on this object. It reads the value
 * once at start from PermanentStatTracker, either all-time or recent depending on allTimeCOD, and
 * maps internal cause keys to readable labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class CODDisplay : MonoBehaviour
{
    public bool allTimeCOD = true;

    private void Start()
    {
        Text text = GetComponent<Text>();
        if (allTimeCOD)
            text.text = CleanUpCOD(PermanentStatTracker.GetAllTimeCommmonCOD());
        else
            text.text = CleanUpCOD(PermanentStatTracker.GetRecentCommonCOD());
    }

    string CleanUpCOD(string cod)
    {
        switch (cod)
        {
            case "Fall": return "Fell From Train";
            case "Don_Boomerang": return "Don's Boomerang";
            case "Don_Knife": return "Knifed by Don";
            case "Explosion_Safe": return "Safe Explosion (You)";
            case "Moody_Pickaxe": return "Miner Moody";
            case "Moody_Thrown": return "Thrown by Moody";
            case "Bill": return "Boom Boom Bill";
            case "Bill_Thrown": return "Thrown by Explosion";
            case "Undertaker_Coffin": return "Falling Coffin";
            // Any key without a mapping is shown exactly as stored.
            default: return cod;
        }
    }
}
