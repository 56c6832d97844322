/*
 * Prompt where Escape or No hides it and restores the stats panel's car model, while Yes flags
 * garage-to-shop navigation and hides it.
 */
using UnityEngine;

public class NoCPPrompt : MonoBehaviour {

	public UILabel	labelCost;

	public StatsPanel statsPan;

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			onButtonNoClick();
		}
	}

	public void onButtonNoClick(){
		gameObject.SetActive(false);
		statsPan.setUICarModel(true);
	}

	public void onButtonYesClick(){
		print("going to shop");
		NaviInfo.previousUIScreen = NaviInfo.UISCREEN_GARAGE;
		NaviInfo.nextScreen = NaviInfo.UISCREEN_SHOP;
		gameObject.SetActive(false);
	}
}
