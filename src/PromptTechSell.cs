/*
 * Prices refilling the two equipped tech items and the repair item up to their multiplayer carry
 * limits, and asks the player to pay that CP. On confirm it tops up the inventory and starts the
 * lobby game; cancel starts without refilling. Init sets the costs that onStartBtn uses.
 */
using UnityEngine;

public class PromptTechSell : MonoBehaviour {
    public CourseSelectHelper helper;
    public PopupPrompt prompt;
    public GameObject[] techIcons0;
    public GameObject[] techIcons1;
	public int id0 , id1;
	public int missionId;
	public UILabel labelDescr;
	
	public void Init(){
		prompt.onEnter();
		
		foreach (GameObject icon in techIcons0){
			icon.SetActive(false);
		}
		foreach (GameObject icon in techIcons1){
			icon.SetActive(false);
		}
		id0 = RaceInfo.tech[0];
		id1 = RaceInfo.tech[1];
		techIcons0[id0].SetActive(true);
		techIcons1[id1].SetActive(true);
        // An item's cost is its missing count times its unit price. For example, a limit of 3, 1
        // held and a price of 500 give 1000.
        cost0 = (RaceInfo.techCarriable_Multiplayer[id0]-RaceInfo.techInventory[id0])*ShopMenu.list_itemPrice[id0]; 
		cost1 = (RaceInfo.techCarriable_Multiplayer[id1]-RaceInfo.techInventory[id1])*ShopMenu.list_itemPrice[id1]; 
		costRepair = (RaceInfo.techCarriable_Multiplayer[RaceInfo.KEY_REPAIR]-RaceInfo.techInventory[RaceInfo.KEY_REPAIR])*ShopMenu.list_itemPrice[RaceInfo.KEY_REPAIR]; 
		// Negative costs, from holding more than the limit, are skipped so they cannot lower the
		// total.
		cost = 0;
		if (cost0>0)
			cost += cost0;
		if (cost1>0)
			cost += cost1;
		if (costRepair>0)
			cost += costRepair;

		labelDescr.text = "SPEND "+CpDisplay.getNumberWithCommas(cost) +" CP TO REFILL AND START THE GAME?";

	}
    public void onCancelBtn() {
        prompt.onExit();
		helper.onLobbyStartBtn();
    }



	int cost0,cost1,costRepair;
	
	int cost;

	

	public void onStartBtn(){
		// Without enough CP, an error shows and the popup stays open with the inventory unchanged.
		if (CarInfo.cpAvailable < cost){
			TutorialManager.instance.onErrorMessage("NOT ENOUGH CP TO PURCHASE ITEM");
		}else{
			CarInfo.cpAvailable -= cost;
			SaveDataManager.saveCP();

			// Only items that were charged are reset to their limit, so an overfull stock is left
			// as it is.
			if (cost0>0)
			     RaceInfo.techInventory[id0] = RaceInfo.techCarriable_Multiplayer[id0];
			if (cost1>0)
			     RaceInfo.techInventory[id1] = RaceInfo.techCarriable_Multiplayer[id1];
			if (costRepair>0)
			     RaceInfo.techInventory[RaceInfo.KEY_REPAIR] = RaceInfo.techCarriable_Multiplayer[RaceInfo.KEY_REPAIR];

			prompt.onExit();		
			helper.onLobbyStartBtn();
		}




	}
}
