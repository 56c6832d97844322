/*
 * Opens the repair popup for the garage car or the selected car and prices an instant repair in
 * diamonds from the repair time left. It shows the invite layout when the Facebook app is present,
 * otherwise the normal layout. Init must run first, because calculateCost sets the cost and car
 * that the repair buttons use.
 */
using UnityEngine;

public class PromptRepair : MonoBehaviour {
	public BasicPane noDiamondPane;
	public  FacebookHelper fbHelper;
	public UILabel labelDescr0;
	public UILabel labelDescr1;
	public GameObject goFacebook;
	public GameObject goNormal;
	public PopupPrompt prompt;
	int cost;
	bool alreadyInvited = false;

	public UIButton btnfixFacebook;
	public UILabel labelFixFacebook;

	public void Init(){
		prompt.onEnter();
		cost = calculateCost();
		labelDescr0.text = "OR repair your vehicle for " + cost;
		labelDescr1.text = "Repair your vehicle instantly for " + cost;

		// A saved invite flag grays the invite button, and onInviteBtn then shows a message
		// instead of inviting.
		if (PlatformInfo.isFacebookInstalled){
			if (SaveDataManager.loadBool(SaveDataManager.KEY_PROMPT_FACEBOOK_INVITE_Repair)){
				alreadyInvited = true;
				btnfixFacebook.defaultColor = Color.gray;
				labelFixFacebook.color = Color.gray;
			}
			
			goFacebook.SetActive(true);
			goNormal.SetActive(false);
		}else{
			goNormal.SetActive(true);
			goFacebook.SetActive(false);
		}
	}

    public void onInviteBtn() {
		if (alreadyInvited){
			TutorialManager.instance.onErrorMessage("ALREADY INVITED FRIEND ONCE TODAY, TRY AGAIN TOMORROW!");
		}else{
			fbHelper.onInviteForCarfix();
			GetComponent<PopupPrompt>().onExit();
		}
	}

	public void onRepairBtn(){
		// Without enough diamonds the no-diamond pane opens and the car stays broken.
		if (CarInfo.diamondAvailable < cost) {
			noDiamondPane.onEnter();
		}else{
			CarInfo.diamondAvailable -= cost;
			SaveDataManager.saveCP();
			car.setCarWorkingState(true);
			prompt.onExit();
		}
	}

	public void confirmRepair(){
		car.setCarWorkingState(true);
		prompt.onExit();
	}


    CarStats car;

	public int calculateCost(){
		if (NaviInfo.isInGarage){
			car = CarInfo.listCars[CarInfo.currentCar];
		}else{
			car = CarInfo.listCars[CarInfo.selectedCar];
		}
		
		System.TimeSpan timeElapse = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1);
		
		int timeSinceEpoch = (int)timeElapse.TotalSeconds;
		
		float repairTimeElapsedInSeconds = timeSinceEpoch-car.timeCarBroken;
		
		float repairTimeRemainInSeconds = CarInfo.repairTime[car.id] - repairTimeElapsedInSeconds;

		Debug.Log(repairTimeRemainInSeconds+"seconds remain");
		// The cost is one diamond per started 12 minutes left. For example, 1500 seconds remaining
		// gives 1500/720, about 2.08, which rounds up to 3.
		cost = Mathf.CeilToInt(repairTimeRemainInSeconds/12f/60f);
		return cost;
    }
}
