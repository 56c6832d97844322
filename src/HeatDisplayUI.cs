/*
 * Holds heat experience constants for helicopter, police and NPC sources, with a fill sprite and
 * label for display; Start refreshes the display once through updateHeat.
 */
using UnityEngine;

public class HeatDisplayUI : MonoBehaviour
{
    public const int HELI_EXP = 10;
    public const int POLICE_EXP = 5;
    public const int NPC_EXP = 1;
    public UISprite fill;  // UISprite to show current exp
    public UILabel label;  // UILabel for label
    private int heatEXP;
    private int heatLv;
    private int temCar;


    private void Start()
    {
        updateHeat();
    }

    public void updateHeat()
    {
    }

    public void addHeatEXP(int amount)
    {
    }

    public static void resetCurrentCarHeat()
    {
    }

}
