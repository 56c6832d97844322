/*
 * Shows the mayhem bonus tally at the end of a race. animateMayham turns the static destroy counts
 * and RaceInfo prizes into four CP targets and starts the count. FixedUpdate then raises each
 * label toward its target, plays the counting sound, and reports the running sum to singleFinish.
 * When the sum reaches the total, it stops and calls onEnterLapseResult.
 */
using UnityEngine;

public class Mayham : MonoBehaviour {
	public static int policeDestroyCount =20;
	public static int carDestroyCount =10;
	public static int heliDestroyCount =10;
	public static int comboCpEarned =5000;
	public static int rank = 4;
	
	public SinglePlayerFinish singleFinish;
	public UILabel labelCar;
	public UILabel labelPolice;
	public UILabel labelHeli;
	public UILabel labelCombo;
	public UILabel labelCreditEarned;
	
	
	private int currentCar;
	private int currentPolice;
	private int currentHeli;
	private int currentCombo;
	private int currentCredit;
	
	private int scoreCar;
	private int scorePolice;
	private int scoreHeli;
	private int scoreCombo;
	private int totalCredit;
	
	private bool animate = false;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		if (animate) {

			if(!UISfx.instance.isPlayingNumCounting()){

				UISfx.instance.playNumberCounting();
			}
			
			// Every counter rises 341 per physics step and is capped at its own target, so smaller
			// amounts finish first.
			currentCar+=341;
			currentHeli+=341;
			currentPolice+=341;
			currentCombo+=341;
			
			//Cap at maximum
			if (currentCar >= scoreCar) {
				currentCar = scoreCar;
			}
			
			if (currentPolice >= scorePolice) {
				currentPolice = scorePolice;
			}
			
			if (currentHeli >= scoreHeli) {
				currentHeli = scoreHeli;
			}
			if (currentCombo >= scoreCombo) {
				currentCombo = scoreCombo;
			}
			
			currentCredit = currentCar + currentHeli+ currentPolice+ currentCombo;
			
			// Since each counter is capped at its target, the sum reaches totalCredit only when
			// all four have finished.
			if (currentCredit >= totalCredit) { //STOP ANIMATION
				currentCredit = totalCredit;
				animate = false;

				UISfx.instance.stopNumberCounting();
				singleFinish.onEnterLapseResult();
			}
			
			singleFinish.setTotalCpEarned(currentCar + currentHeli+ currentPolice+ currentCombo);
			labelCar.text = CpDisplay.getNumberWithCommas(currentCar)+"CP";
			labelPolice.text = CpDisplay.getNumberWithCommas(currentPolice)+"CP";
			labelHeli.text = CpDisplay.getNumberWithCommas(currentHeli)+"CP";
			labelCombo.text = CpDisplay.getNumberWithCommas(currentCombo)+"CP";
			
		}
		
	}
	
	public void animateMayham() {

		float bonusMultP;
		// Car 7 earns 25% more, e.g. the combo part becomes 5000 × 1.25 = 6250.
		if (CarInfo.selectedCar == 7){
			bonusMultP = 1.25f;
		}else {
			bonusMultP = 1f;
		}
		
		//MODIFY THE FOLLWING NUMBER AS NESSECARY, whenever the bonus logic is changed.
		scoreCar = (int)(carDestroyCount*RaceInfo.DestroyPrize_Car * bonusMultP);
		scorePolice = (int)(policeDestroyCount*RaceInfo.DestroyPrize_Police * bonusMultP);
		scoreHeli = (int)(heliDestroyCount * RaceInfo.DestroyPrize_Heli * bonusMultP);
		scoreCombo = (int)(comboCpEarned * bonusMultP);
		totalCredit = scoreCar + scorePolice + scoreHeli + scoreCombo;
		
		//Reset animation
		currentCar = 0;
		currentPolice = 0;
		currentHeli = 0;
		currentCombo = 0;
		currentCredit = 0;
		
		animate = true;
	}
}
