/*
 * Checks a typed promo code against a fixed one. The first time it matches, it grants CP and
 * diamonds, saves a flag so the code stays used across sessions, and grays the verify button.
 */
using UnityEngine;

public class PromptPromo : MonoBehaviour {

	const  string promoCode = "konarha";
	
	const int rewardCP = 200000;
	const int rewardDia = 10; 

	public UIButton btnVerify;
	public UILabel btnVeryfyLabel;
	
	public PopupPrompt prompt;

	public UIInput input;

	bool isRewardTaken = false;


	public void onEnter(){
		prompt.onEnter();

		// The saved flag survives restarts. isRewardTaken mirrors it in this instance so that
		// onVerifyBtn refuses a second claim.
		if (SaveDataManager.loadBool(SaveDataManager.KEY_PROMO)){
			setBtnGray();
			isRewardTaken = true;
		}
	}

	public void onVerifyBtn(){
		// The comparison is exact and case-sensitive. A wrong code only shows an error and leaves
		// all state unchanged.
		if (input.value.Equals(promoCode)){
			if (!isRewardTaken){
				SaveDataManager.saveBool(SaveDataManager.KEY_PROMO,true);
				string rewardMessage = "RECEIVING REWARD: "+CpDisplay.getNumberWithCommas(rewardCP)+"CP"+"\n";
				rewardMessage += rewardDia+" Diamonds";

				TutorialManager.instance.onErrorMessage(rewardMessage);
				
				CpDisplay.current.AddCpWithAnimation(rewardCP);
				CpDisplay.current.AddDiamondWithAnimation(rewardDia);

				
				setBtnGray();
				isRewardTaken = true;
				
				prompt.onExit();
			}else{
				
				TutorialManager.instance.onErrorMessage("PROMOCODE HAS BEEN USED.\n YOU CAN ONLY USE EACH CODE ONCE.");
			}


		}else{

			TutorialManager.instance.onErrorMessage("INCORRECT PROMO CODE!\nPLEASE VERIFY YOUR CODE AND TRY AGAIN.");

		}
	}

	public void setBtnGray(){
		btnVerify.defaultColor = Color.gray;
		btnVeryfyLabel.color = Color.gray;
	}

}
