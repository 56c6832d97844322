// freecp cell on each item
using UnityEngine;

public class FreeCpButton : MonoBehaviour
{

    // Use this for initialization
    public void Start()
    {
        // On these two platforms the cell hides itself, and repositionNow makes the parent UIGrid
        // close the gap.
        if (PlatformInfo.currentPlatform == PlatformInfo.Platform.kongregate || PlatformInfo.currentPlatform == PlatformInfo.Platform.Amorgame)
        {
            gameObject.SetActive(false);
            transform.parent.GetComponent<UIGrid>().repositionNow = true;
        }
    }
}
