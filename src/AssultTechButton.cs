/*
 * THIS SCRIPT IS TO DETERMINE FUEL LEVEL OF EACH TECHNION UNIT FOR UI BARS (TECH BUTTONS)
 * Remember to change 6.f to maximum amount of settings if number of items is changed
 */
 
using UnityEngine;

public class AssultTechButton : MonoBehaviour {

	public UISprite fill, bg;
	public int buttonNumber;
	
	// number of available techs is at maximum amount of gameobjects in this field (size should be 10)
	public GameObject[] list_icon;
	public bool isSinglePlayer;

	public UILabel label_inv;

	private int tech;

	void Start(){
		if(RaceInfo.tech[2] == 10){
			SaveDataManager.loadTech();
		}
		updateButton();
	}


	void FixedUpdate(){

		// Single player polls each physics step and refreshes only when this slot's tech has
		// changed.
		if(isSinglePlayer && tech != RaceInfo.tech[buttonNumber]){
			updateButton();
		}

		if(tech < RaceInfo.techInventory.Length){
			label_inv.text = ""+RaceInfo.techInventory[tech];

			if(RaceInfo.techInventory[tech] <= 0){
				label_inv.color = Color.red;
			} else {
				label_inv.color = Color.white;
			}

		}
	}


	//update
	public void updateButton(){

		//same technology is not possible.
		if(RaceInfo.tech[2] == RaceInfo.tech[0] || RaceInfo.tech[2] == RaceInfo.tech[1]){
			// A third slot matching another slot becomes 20, which the >= 10 checks treat as no
			// tech.
			RaceInfo.tech[2] = 20;
		}

		tech = RaceInfo.tech[buttonNumber];		// value that matters
		resetIcons (tech);

		if(isSinglePlayer){
			setTechInventory();
		} else {
			resetUsage(tech);
		}
		
	}
	
	//update icon of technology that's been assigned to specific button
	public void resetIcons(int tech) {
		
		//set all icons to false
		foreach (GameObject icon in list_icon) {
			icon.SetActive(false);
		}
		
		// Values of 10 or more mean no tech, so all icons stay hidden.
		if(tech >= 10){
			return;
		}

		list_icon[tech].SetActive(true);
	}
	
	// multiplayer only
	public void resetUsage(int tech){

		
		if(tech >= 10){
			bg.fillAmount = 0f;
			fill.fillAmount = 0f;
			return;
		}
		
		// Bars scale against 6; carrying 3 gives a half-filled background.
		bg.fillAmount = (RaceInfo.techCarriable[tech]/6f);

		// Stock above the carry limit is capped at the background fill.
		if(RaceInfo.techInventory[tech] > RaceInfo.techCarriable[tech]){
		
			fill.fillAmount = bg.fillAmount;
		}else {
				fill.fillAmount = (RaceInfo.techInventory[tech]/6f);
		}
	
	}
	


	//single player
	public void setTechInventory(){
	
		if(RaceInfo.tech[buttonNumber] < RaceInfo.techInventory.Length){
			label_inv.text = RaceInfo.techInventory[RaceInfo.tech[buttonNumber]]+"";
		}
	}


}
