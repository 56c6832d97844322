/*
 * Shows the CP, diamond and PP totals and counts CP and diamond rewards upward over several
 * physics steps. AddCpWithAnimation and AddDiamondWithAnimation save the full amount at once
 * through SaveDataManager. FixedUpdate then raises CarInfo's totals one step per tick, trimming
 * the last step so the total added equals the queued amount. The static current gives other code
 * this instance once Awake has run.
 */
using UnityEngine;

public class CpDisplay : MonoBehaviour {
	public static CpDisplay current;
	bool isAnimatingDiamond = false;
	bool isAnimatingCP = false;
	int cpToAdd = 0;
	int diamondToAdd = 0;
	int countAmount = 411;
	int diamondCountAmount = 411;
	public UILabel label, label_diamond, label_pp;

	void Awake(){
		current = this;
	}

	void Start(){
		updateCP();
	}

	public void updateCP(){
		label.text = string.Format("{0:n0}", CarInfo.cpAvailable) + " CP";
		label_diamond.text = CarInfo.diamondAvailable.ToString();
	}

	public static string getNumberWithCommas(int number){
		return string.Format("{0:n0}", number);
	}

	void FixedUpdate(){
		if(NaviInfo.isInGarage){
			label_pp.gameObject.SetActive(true);
			if(label_pp.gameObject.activeSelf){
				label_pp.text = RaceInfo.playerPoint + " PP";            
			}
		}else{
			label_pp.gameObject.SetActive(false);
		}

		updateCP();
		// Example: 5000 CP with step 1211 adds 1211 four times (4844), then the step is cut to the
		// remaining 156.
		if(isAnimatingCP){
			if(cpToAdd <= countAmount){
				countAmount = cpToAdd;
			}
			if(!UISfx.instance.isPlayingNumCounting()){
				UISfx.instance.playNumberCounting();
			}
			CarInfo.cpAvailable += countAmount;
			cpToAdd = cpToAdd - countAmount;
			if(cpToAdd <= 0){
				UISfx.instance.stopNumberCounting();
				cpToAdd = 0;
				isAnimatingCP = false;
			}
		}
		if(isAnimatingDiamond){
			if(diamondToAdd <= diamondCountAmount){
				diamondCountAmount = diamondToAdd;
			}
			if(!UISfx.instance.isPlayingNumCounting()){
				UISfx.instance.playNumberCounting();
			}
			CarInfo.diamondAvailable += diamondCountAmount;
			diamondToAdd = diamondToAdd - diamondCountAmount;
			if(diamondToAdd <= 0){
				UISfx.instance.stopNumberCounting();
				diamondToAdd = 0;
				isAnimatingDiamond = false;
			}
		}
	}

	public void AddCpWithAnimation(int amount){
		if(isAnimatingCP){
			cpToAdd += amount;
		}else{
			cpToAdd = amount;
		}
		isAnimatingCP = true;
		// The step size depends on the whole amount still queued, so a bigger total counts in
		// bigger steps.
		if(cpToAdd > 1000000){
			countAmount = 25411;
		}
		else if(cpToAdd > 100000){
			countAmount = 2411;
		}
		else{
			countAmount = 1211;
		}
		SaveDataManager.addCP(amount);
	}

	public void AddDiamondWithAnimation(int amount){
		if(isAnimatingDiamond){
			diamondToAdd += amount;
		}else{
			diamondToAdd = amount;
		}
		isAnimatingDiamond = true;
		// Diamonds always count in steps of 10, restarting from 10 on every call.
		diamondCountAmount = 10;
		SaveDataManager.addDiamond(amount);
	}

}
