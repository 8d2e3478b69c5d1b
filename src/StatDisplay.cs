/*
 * Writes one permanent stat into this object's Text once at start. With displayAsCurrency it is
 * shown as dollars with thousands separators, for example 12345 as $12,345 and 0 as $0.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatDisplay : MonoBehaviour
{
    public Stats stat;
    public bool displayAsCurrency;

    void Start()
    {
        Text text = GetComponent<Text>();

        int statValue = PermanentStatTracker.GetStat(stat);

        if (displayAsCurrency)
            text.text = "$" + ((statValue != 0) ? statValue.ToString("#,0") : statValue.ToString());
        else
            text.text = statValue.ToString();
    }
}
