// Stand-in for NGUI's UICamera: the UI event camera; its touch raycast answers with the object the host marked as touched.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>What the last Raycast hit.</summary>
    public static RaycastHit lastHit;

    /// <summary>The UI object under the touch or mouse. The host sets it to say which object a touch lands on.</summary>
    public static GameObject hoveredObject;

    /// <summary>
    /// Finds the UI object under a screen position. There is no rendered UI to hit-test, so the stand-in hits
    /// whatever the host put in hoveredObject (a touch on that object): true when that object is alive and active
    /// in the hierarchy, leaving hoveredObject set and the hit holding its collider and position; otherwise false,
    /// clearing hoveredObject.
    /// </summary>
    public static bool Raycast(Vector3 screenPos, out RaycastHit hit)
    {
        hit = default(RaycastHit);
        if (hoveredObject == null || !hoveredObject.activeInHierarchy)
        {
            hoveredObject = null;
            return false;
        }
        hit.collider = hoveredObject.GetComponent<Collider>();
        hit.point = hoveredObject.transform.position;
        return true;
    }
}
