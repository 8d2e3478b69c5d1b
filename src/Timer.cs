/*
 * Shows the time since this component started, refreshed every frame. The format is seconds, m:ss
 * or h:mm:ss, with hours and minutes left out while they are zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    private float startTime;
    private Text timerTxt;

    void Start()
    {
        startTime = Time.time;
        timerTxt = GetComponent<Text>();
    }

    void Update()
    {
        string minutes = string.Empty;

        int hours, mins;

        // Worked example: 3725 elapsed seconds gives mins 62, secs 5, then hours 1 and mins 2,
        // which displays as 1:02:05. 65 seconds gives 1:05, and 9 seconds gives 9.
        int secs = (int)(Time.time - startTime);
        mins = secs / 60;
        secs -= mins * 60;
        hours = mins / 60;
        mins -= hours * 60;

        if (hours != 0)
        {
            minutes = hours.ToString() + ":";
            if (mins < 10)
            {
                minutes += "0";
            }
        }

        if (mins != 0 || hours != 0)
        {
            minutes = minutes + mins.ToString() + ":";

            if (secs < 10)
            {
                minutes += "0";
            }
        }

        minutes += secs;

        timerTxt.text = minutes;
    }
}
