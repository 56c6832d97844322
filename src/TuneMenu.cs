/*
 * The tuning popup, which shows the current car's six stats as bars and labels and starts the
 * upgrade purchase. onEnter snapshots the current car into CarInfo.carStateTemp, plays the fade-in
 * tween, resets the bars and zeroes CarInfo.upgradeCost. onUpgradeButtonClick checks that cost
 * against available CP and opens either the not-enough-CP dialogue or the upgrade prompt. onEnter
 * and onExit raise and lower NaviInfo.popUpCount.
 */
using UnityEngine;

public class TuneMenu : MonoBehaviour
{

    public UISprite fillSpeed;
    public UISprite tempSpeed;
    public UISprite fillEngine;
    public UISprite tempEngine;
    public UISprite fillHealth;
    public UISprite tempHealth;
    public UISprite fillNitro;
    public UISprite tempNitro;
    public UISprite fillTech;
    public UISprite tempTech;	
    public UISprite fillStun;
    public UISprite tempStun;
    public UILabel labelSpeed;
    public UILabel labelEngine;
    public UILabel labelHealth;
    public UILabel labelNitro;
    public UILabel labelTech;	
    public UILabel labelStun;

    public UISprite bgSpeed;
    public UISprite bgEngine;
    public UISprite bgHealth;
    public UISprite bgNitro;
    public UISprite bgTech;
    public UISprite bgStun;
    public UILabel tpLabel;
    public UILabel upgradeCostLabel;
    public UpgradePropt upgradePromptPan;
    public ConfirmDialogue noEnoughCp;

    public void onUpgradeButtonClick()
    {
        // A cost of 0, as onEnter leaves it, makes the button do nothing.
        if (CarInfo.upgradeCost == 0)
        {
            return;
        }

        if (CarInfo.cpAvailable < CarInfo.upgradeCost)
        {
            noEnoughCp.onEnter("NOT ENOUGH CP, GET MORE?");
            print("not enough cp");
        }
        else
        {
            upgradePromptPan.onEnter();
            // The cost is shown with separators from CpDisplay, followed by "CP".
            upgradePromptPan.labelCost.text = CpDisplay.getNumberWithCommas(CarInfo.upgradeCost) + "CP";
            print("confirm purchase");
        }

    }


    public void onEnter()
    {
        NaviInfo.popUpCount++;
        // The snapshot is taken from the stored car stats before the bars are reset.
        CarInfo.carStateTemp = CarInfo.listCars[CarInfo.currentCar].makeACopy();
        this.gameObject.SetActive(true);
        GetComponent<UIPanel>().alpha = 0;
        GetComponent<UIPlayTween>().Play(true);
        TutorialManager.instance.onEnterTuneMenu();

        resetStatsCurrent();
        CarInfo.upgradeCost = 0;
    }

    public void onExit()
    {
        NaviInfo.popUpCount--;
        this.gameObject.SetActive(false);
    }

    public void resetStatsCurrent()
    {
        resetStats(CarInfo.currentCar);
    }
    /// <summary>
    /// Each stat point is 5 pixels of width on both the fill and temp bars; topSpeed 30, for
    /// example, gives 150. Bars use the car argument, but the background widths and the TP label
    /// use CarInfo.currentCar.
    /// </summary>
    public void resetStats(int car)
    {

        fillSpeed.width = CarInfo.listCars[car].topSpeed * 5;
        tempSpeed.width = CarInfo.listCars[car].topSpeed * 5;
        labelSpeed.text = "" + CarInfo.listCars[car].topSpeed;

        fillEngine.width = CarInfo.listCars[car].engine * 5;
        tempEngine.width = CarInfo.listCars[car].engine * 5;
        labelEngine.text = "" + CarInfo.listCars[car].engine;

        fillHealth.width = CarInfo.listCars[car].health * 5;
        tempHealth.width = CarInfo.listCars[car].health * 5;
        labelHealth.text = "" + CarInfo.listCars[car].health;

        fillNitro.width = CarInfo.listCars[car].nitro * 5;
        tempNitro.width = CarInfo.listCars[car].nitro * 5;
        labelNitro.text = "" + CarInfo.listCars[car].nitro;

        fillTech.width = CarInfo.listCars[car].techPower * 5;
        tempTech.width = CarInfo.listCars[car].techPower * 5;
        labelTech.text = "" + CarInfo.listCars[car].techPower;

        fillStun.width = CarInfo.listCars[car].stunPower * 5;
        tempStun.width = CarInfo.listCars[car].stunPower * 5;
        labelStun.text = "" + CarInfo.listCars[car].stunPower;

        // Background widths set the full bar length: 225 for car index 12, 300 for 13 and 200
        // otherwise. At 5 px per point that is 45, 60 and 40 points.
        if (CarInfo.currentCar == 12)
        {
            bgNitro.width = 225;
            bgHealth.width = 225;
            bgEngine.width = 225;
            bgSpeed.width = 225;
            bgTech.width = 225;
            bgStun.width = 225;
        }
        else if (CarInfo.currentCar == 13)
        {
            bgNitro.width = 300;
            bgHealth.width = 300;
            bgEngine.width = 300;
            bgSpeed.width = 300;
            bgTech.width = 300;
            bgStun.width = 300;
        }
        else
        {
            bgNitro.width = 200;
            bgHealth.width = 200;
            bgEngine.width = 200;
            bgSpeed.width = 200;
            bgTech.width = 200;
            bgStun.width = 200;
        }


        // tpLabel and upgradeCostLabel are optional and are skipped when unassigned.
        if (tpLabel != null)
        {
            // Car indices 6 and 13 show an infinite TP slot instead of available/max.
            if (CarInfo.currentCar == 6 || CarInfo.currentCar == 13)
            {
                tpLabel.text = "TP SLOT:  INFINITE";
            }
            else
            {
                tpLabel.text = "TP SLOT:  " + CarInfo.listCars[CarInfo.currentCar].tpAvailable + "/" + CarInfo.listCars[CarInfo.currentCar].maxTpAvailable;
            }

        }

        if (upgradeCostLabel != null)
        {
            upgradeCostLabel.text = "COST: 0CP";
        }

        // Also clears the shared StateGauge CP total.
        StateGauge.totalCpCost = 0;
    }

}
