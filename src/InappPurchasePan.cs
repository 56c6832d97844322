/*
 * Opens and closes the shop panel around an ItemGrid and logs each opening to Google Analytics
 * with its entry point and platform. Every entry path ends in showGrid, which activates the panel
 * and scrolls to the start. onEnterCP and onEnterDia pick the grid's tab first, and
 * onEnterFromCarRepair opens the Dia tab.
 */
using UnityEngine;

public class InappPurchasePan : MonoBehaviour
{
    public GoogleAnalyticsV3 GA3;
    public ItemGrid itemGrid;
    
    public void showGrid()
    {
        // With an ID of -1 the grid is switched to the CP tab; any other ID keeps the current tab.
        if (itemGrid.tags.getID() == -1)
        {
            itemGrid.onEnterCP();
        } 
        gameObject.SetActive(true);
        itemGrid.scrollview.UpdatePosition();
        // Resetting the bar to 0 after UpdatePosition returns the list to its start.
        itemGrid.bar.value = 0f;
    }

    public void onEnter()
    {
        showGrid();                        
        GA3.LogEvent("Enter Shop", "Popup", "Platform " + PlatformInfo.currentPlatform.ToString(), 1);
    }

    public void onEnterCP()
    {
        itemGrid.onEnterCP();
        showGrid();
    }

    public void onEnterDia()
    {
        itemGrid.onEnterDia();
        showGrid();
    }

    public void onExit()
    {
        gameObject.SetActive(false);
    }

    public void onEnterFromMission()
    {
        showGrid();
        GA3.LogEvent("Enter Shop", "Mission", "Platform " + PlatformInfo.currentPlatform.ToString(), 1);
    }
    public void onEnterFromGarage()
    {
        showGrid();
        GA3.LogEvent("Enter Shop", "Garage", "Platform " + PlatformInfo.currentPlatform.ToString(), 1);
    }
    public void onEnterFromSinglePlayer()
    {
        showGrid();
        GA3.LogEvent("Enter Shop", "Lobby", "Platform " + PlatformInfo.currentPlatform.ToString(), 1);
    }
    public void onEnterFromTech()
    {
        showGrid();
        GA3.LogEvent("Enter Shop", "TechShop", "Platform " + PlatformInfo.currentPlatform.ToString(), 1);
    }
    public void onEnterFromCarRepair()
    {
        onEnterDia();
        GA3.LogEvent("Enter Shop", "CarRepair", "Platform " + PlatformInfo.currentPlatform.ToString(), 1);
    }
    
}
