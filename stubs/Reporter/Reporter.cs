// Stand-in for the Reporter log viewer: OnGUIDraw lays out the engine's log (Debug.log) with GUILayout, with Clear and Close buttons.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public bool show = true;
    public Vector2 scrollPosition;
    /// <summary>How many log lines the last draw laid out.</summary>
    public int drawnLines;

    public void OnGUIDraw()
    {
        if (!show) return;
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        drawnLines = 0;
        foreach (string line in Debug.log.ToArray())
        {
            GUILayout.Label(line);
            drawnLines++;
        }
        GUILayout.EndScrollView();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Clear")) Debug.log.Clear();
        if (GUILayout.Button("Close")) show = false;
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
}
