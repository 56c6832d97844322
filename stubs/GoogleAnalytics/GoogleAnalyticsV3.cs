// Stand-in for the Google Analytics plugin's GoogleAnalyticsV3: events go to the log and to a list; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    /// <summary>Every event logged, in order, for the host and tests.</summary>
    public static readonly List<(string category, string action, string label, long value)> events = new List<(string, string, string, long)>();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        events.Add((eventCategory, eventAction, eventLabel, value));
        Debug.Log("GA event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
