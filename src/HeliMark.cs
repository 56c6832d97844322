/*
 * A trigger volume that turns on the helicopter through StageMaster when the player's car enters
 * it, if this mark is enabled for the current heat level by its lv1–lv6 flags. Entries are ignored
 * during the tutorial stage, while CarGenerator reports an NPC cooldown, or when the collider has
 * no parent. The car is found on the collider's parent and must be enabled.
 */
using UnityEngine;

public class HeliMark : MonoBehaviour
{
    public bool lv1;
    public bool lv2;
    public bool lv3;
    public bool lv4;
    public bool lv5;
    public bool lv6;

    private void OnTriggerEnter(Collider col)
    {
        if (TutorialManager.instance != null && TutorialManager.instance.isTutorialStage) { return; }
        if (col.transform.parent == null) { return; }
        if (CarGenerator.instance.isNpcCoolingDown()) { return; }
        // Heat levels outside 1 to 6 match no case and pass through unfiltered.
        switch (HeatDisplay.current.getHeatLevel())
        {
            case 1:
                if (!lv1) { return; }
                break;
            case 2:
                if (!lv2) { return; }
                break;
            case 3:
                if (!lv3) { return; }
                break;
            case 4:
                if (!lv4) { return; }
                break;
            case 5:
                if (!lv5) { return; }
                break;
            case 6:
                if (!lv6) { return; }
                break;
        }
        PlayerCar car = col.transform.parent.GetComponent<PlayerCar>();
        if (car == null)
        {
            return;
        }
        if (car.enabled)
        {
            // The flag passed is true from heat level 2 upward and false at level 1 or below.
            if (HeatDisplay.current.getHeatLevel() >= 2)
            {
                StageMaster.current.turnOnHeli(true);
            }
            else
            {
                StageMaster.current.turnOnHeli(false);
            }
        }
    }
}
