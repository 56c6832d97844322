// Stand-in for the Google Analytics plugin's GoogleAnalyticsV3: events go to the log; nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GA event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
