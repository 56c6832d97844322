/*
 * Runs the tech shop. Buttons add units to a seven-slot cart, and the total is the sum of each
 * price times its count. Buying checks CP and then shows a confirm dialogue; confirming moves the
 * cart into the inventory, spends the CP and saves both. It also sells a radar item for diamonds
 * and keeps the shared pop-up count in step with entering and leaving.
 */
using UnityEngine;

public class ShopMenu : MonoBehaviour 
{
    public ConfirmDialogue noEnoughCpDialogue;
    public ConfirmDialogue purchaseConfirmDialogue;
    public UILabel labelCost;
    public ShopBtn[] listBtn;
    /// <summary>
    /// Prices are listed by tech index; the cart and RaceInfo.techInventory use the same indices.
    /// </summary>
    public static int[] list_itemPrice = new int[] { 1200, 600, 1000, 1000, 400, 500, 400 }; 
    public int[] list_shoppingCart;
    public AssultTechButton[] listGarageAssultBtn;
    public AssultTechMenu assultTechMenu;
    public ConfirmDialogue radarPurchaseDialogue;

    void Awake()
    {
        list_shoppingCart = new int[7];
    }

    public void onExit()
    {
        // Undoes the increment made in onEnterShop.
        NaviInfo.popUpCount--;
        clearShoppingCart();
        updatePriceTag();
        assultTechMenu.updateBtnInventory();
        this.gameObject.SetActive(false);
    }

    public void onEnterShop()
    {
        NaviInfo.popUpCount++;
        TutorialManager.instance.onEnterShop();
        this.gameObject.SetActive(true);

        foreach (ShopBtn sBtn in listBtn)
        {
            sBtn.updateButton(false);
        }

        updatePriceTag();
    }

    public void onBuyBtnClick()
    {
        // Only shows a dialogue; nothing is spent here.
        if (CarInfo.cpAvailable < getTotalPrice())
        {
            noEnoughCpDialogue.onEnter("NOT ENOUGH CP, GET MORE?");
        }
        else
        {
            purchaseConfirmDialogue.onEnter("CONFIRM PURCHASE: \n" + CpDisplay.getNumberWithCommas(getTotalPrice()) + "CP");
        }
    }

    public void onPurchaseConfirmed()
    {
        for (int i = 0; i < list_shoppingCart.Length; i++)
        {
            RaceInfo.techInventory[i] += list_shoppingCart[i];
        }

        // Must run before clearShoppingCart, since the total is computed from the cart.
        CarInfo.cpAvailable -= getTotalPrice();


        clearShoppingCart();


        SaveDataManager.saveInventory();
        SaveDataManager.saveCP();
    }

    /// <summary>
    /// Example: a cart of {1,0,2,0,0,0,0} gives 1200 + 2×1000 = 3200.
    /// </summary>
    public int getTotalPrice()
    {
        int price = 0;

        for (int i = 0; i < list_itemPrice.Length; i++)
        {
            price += (list_itemPrice[i] * list_shoppingCart[i]);
        }

        return price;
    }

    public void clearShoppingCart()
    {
        // A fresh array drops the counts behind every button, and the loop below then redraws
        // them.
        list_shoppingCart = new int[7];

        foreach (ShopBtn sBtn in listBtn)
        {
            sBtn.updateButton(false);
        }

        updatePriceTag();
    }

    public void updatePriceTag()
    {
        labelCost.text = "TOTAL:    " + CpDisplay.getNumberWithCommas(getTotalPrice()) + "CP";
    }

    public void onAttemptRadarPurchage()
    {
        radarPurchaseDialogue.onEnterNoTitleChange();
    }

    public void onPurchaseRadarYesBtn()
    {
        // The radar costs 35 diamonds; on success both the radar data and the CP data are saved
        // and the dialogue closes.
        if (CarInfo.diamondAvailable >= 35)
        {
            CarInfo.diamondAvailable -= 35;
            SaveDataManager.saveItemRadar();
            SaveDataManager.saveCP();
            radarPurchaseDialogue.onExit();
        }
        else
        {
            TutorialManager.instance.onErrorMessage("Not enough diamond to purchase this item.");
        }
    }
}
