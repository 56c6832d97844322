/*
 * Tracks a heat level and the experience toward the next one, showing the level in a label and the
 * progress as a fill sprite that shifts from yellow toward red. Awake seeds the level from the
 * current mission's starting heat and publishes the component as current. FixedUpdate mirrors the
 * level into currentHeatLv and, when isIncreaseOnLead is set, gains heat while the player leads
 * and loses it otherwise. addHeatEXP, removeHeatEXP and setHeatLevel each redraw through
 * updateHeat.
 */
using UnityEngine;

public class HeatDisplay : MonoBehaviour
{
    public const int HELI_EXP = 5;
    public const int POLICE_EXP = 4;
    public const int NPC_EXP = 1;
    public TweenScale tScale;
    public UISprite fill;
    public UILabel label;
    private float heatEXP;
    static public int currentHeatLv = 1;
    private int heatLv;
    static public HeatDisplay current;
    public bool isIncreaseOnLead;
    private void Awake()
    {
        current = this;
        heatLv = CourseMission.list[CourseMission.currentMission].beginingHeat;
        HeatDisplay.currentHeatLv = heatLv;
        heatEXP = 0f;
        updateHeat();
    }

    private void FixedUpdate()
    {
        currentHeatLv = heatLv;
        if (PlayerCar.instance == null) { return; }
        if (isIncreaseOnLead)
        {
            if (PlayerCar.instance.isLeading)   // lead the race
            {
                // Rate and threshold both scale with the level, so each level takes about 25/3 ≈
                // 8.3 seconds of leading: at level 3 the gain is 9 per second against a threshold
                // of 75.
                if (heatLv < 5)
                    addHeatEXP(3f * heatLv * Time.deltaTime);
            }
            else   // not lead the race
            {
                if (heatLv >= 2)
                    removeHeatEXP(heatLv * 3 * Time.deltaTime); 
            }
        }
    }

    private void updateHeat()
    {
        label.text = heatLv + "";
        if (heatLv < 5)
        {
            // At level 2 with 25 experience, fill is 25/50 = 0.5 and green is (204.8 − 25.5)/256 ≈
            // 0.70; higher levels and fuller bars lower the green, reddening the bar.
            fill.fillAmount = heatEXP / (heatLv * 25f);
            float yellow = -51.2f * heatLv + 307.2f;
            fill.color = new Color(1f, (yellow - 51f * fill.fillAmount) / 256f, 0f);
        }
        else
        {
            fill.fillAmount = 1f;
            fill.color = new Color(1f, 0f, 0f);
        }

    }

    public void addHeatEXP(float amount)
    {
        // Level 5 is the cap: further experience is ignored and updateHeat shows a full red bar.
        if (heatLv >= 5) { return; }
        heatEXP += amount;
        if (heatEXP >= heatLv * 25)
        {
            heatEXP = 0;
            heatLv++;
            tScale.ResetToBeginning();
            tScale.PlayForward();
        }
        updateHeat();
    }

    public void removeHeatEXP(float amount)
    {
        heatEXP -= amount;
        if (heatEXP < 0) { heatEXP = 0; }
        // Reaching zero, including by clamping from below, drops one level and refills the bar to
        // that level's full threshold, so level 3 empty becomes level 2 at 50.
        if (heatEXP == 0)
        {
            heatLv--;
            heatEXP = heatLv * 25;
        }
        updateHeat();
    }

    public void add5exp()
    {
        addHeatEXP(5f);
    }

    public int getHeatLevel()
    {
        return heatLv;
    }

    public void setHeatLevel(int heatLV_)
    {
        heatLv = heatLV_;
        heatEXP = 0f;
        updateHeat();
    }
}
