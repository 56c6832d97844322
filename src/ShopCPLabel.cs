/*
 * Shows the player's available CP, grouped with commas, on this object's label every physics step.
 */
using UnityEngine;

public class ShopCPLabel : MonoBehaviour 
{
    private UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();
    }

    void FixedUpdate()
    {
        label.text = CpDisplay.getNumberWithCommas(CarInfo.cpAvailable);
    }
}
