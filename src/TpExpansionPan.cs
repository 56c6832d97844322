/*
 * A popup for buying extra TP for the current car at 10 diamonds per point. The up and down
 * buttons change a pending count, which never drops below zero, and recompute the cost. Confirm
 * spends the diamonds, raises the car's TP, saves and closes. onEnter and onExit keep
 * NaviInfo.popUpCount in step and clear the pending cart.
 */
using UnityEngine;

public class TpExpansionPan : MonoBehaviour
{

    private const int tpCost = 10;
    public UILabel label_tp;
    public UILabel label_diamondCost;
    public ConfirmDialogue noDiamondDialogue;
    public ConfirmDialogue confirmDialogue;
    int totalTp = 0;
    int totalDiamond = 0;

    public void onTpUpBtn()
    {
        totalTp++;
        // The cost is always recomputed from the count, so 3 TP costs 30 diamonds.
        totalDiamond = totalTp * tpCost;
        label_diamondCost.text = "DIAMOND COST:   " + totalDiamond;
        label_tp.text = "" + totalTp;
    }

    public void onTpDownBtn()
    {
        totalTp--;
        if (totalTp <= 0)
        {
            totalTp = 0;
        }
        totalDiamond = totalTp * tpCost;

        label_diamondCost.text = "DIAMOND COST:   " + totalDiamond;
        label_tp.text = "" + totalTp;
    }

    public void onTpConfirmedBtn()
    {
        if (CarInfo.diamondAvailable >= totalDiamond)
        {
            // An empty cart passes the balance check and only closes the popup, without saving.
            if (totalDiamond == 0)
            {
                Debug.Log("return");
                onExit();
                return;
            }
            Debug.Log("confirm onenter");

            CarInfo.diamondAvailable -= totalDiamond;
            // Both the cap and the available amount rise by the same count.
            CarInfo.listCars[CarInfo.currentCar].maxTpAvailable += totalTp;
            CarInfo.listCars[CarInfo.currentCar].tpAvailable += totalTp;
            // The cart is cleared before onExit, which clears it again. Saving runs after the
            // popup closes, and the confirmation dialogue opens last.
            resetCart();
            onExit();
            SaveDataManager.saveCP();
            SaveDataManager.saveAllCarStats();
            confirmDialogue.onEnterNoTitleChange();

        }
        else
        {
            noDiamondDialogue.onEnterNoTitleChange();
        }
    }

    public void onEnter()
    {
        NaviInfo.popUpCount++;
        this.gameObject.SetActive(true);
        resetCart();


        GetComponent<UIPanel>().alpha = 0;
        GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
        GetComponent<UIPlayTween>().Play(true);
    }
    public void onExit()
    {
        NaviInfo.popUpCount--;
        this.gameObject.SetActive(false);
        resetCart();
    }

    public void resetCart()
    {
        totalTp = 0;
        totalDiamond = 0;
        label_diamondCost.text = "DIAMOND COST:   " + totalDiamond;
        label_tp.text = "" + totalTp;
    }
}
