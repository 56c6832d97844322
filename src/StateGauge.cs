/*
 * Drives one stat row of the car upgrade screen, chosen by gauge. The plus and minus buttons move
 * a temporary copy of the car's stats one point at a time while the saved car stays untouched.
 * Each press adds or refunds that point's slot price in CarInfo.upgradeCost and redraws the labels
 * and bars. getSlotPrice sets how much each point costs.
 */
using UnityEngine;

public class StateGauge : MonoBehaviour {

	public UISprite maxFill;
	public UISprite tempFill;
	public UISprite fill;
	public const int GAUGE_SPEED = 0;
	public const int GAUGE_ENGINE = 1;
	public const int GAUGE_HEALTH = 2;
	public const int GAUGE_NITRO = 3;
	public const int GAUGE_TECHPOWER = 4;
	public const int GAUGE_STUNPOWER = 5;
	public const int GAUGE_TPAVAILABLE = 6; 


	/// <summary>
	/// Index passed to getStat and to the increase and decrease calls, given as one of the GAUGE_
	/// constants.
	/// </summary>
	public int gauge;

	private const int basePrice = 2000; 
	public static int totalCpCost = 0;
	public UILabel cpCostLabel;
	public UILabel tpLabel;
	public UILabel contentLabel; 


	/// <summary>
	/// Minus is refused when no TP has been spent compared with the saved car, or when the stat is
	/// not above its saved value.
	/// </summary>
	public void onMinusBtnPress(){




		//if tp is less than the total gauge heading to, then minus

		if(CarInfo.carStateTemp.tpAvailable >= CarInfo.listCars[CarInfo.currentCar].tpAvailable)return;


		//reject if is less than current car state temp
		if(CarInfo.carStateTemp.getStat(gauge) <= CarInfo.listCars[CarInfo.currentCar].getStat(gauge))return;




		print("minus clicked: "+CarInfo.carStateTemp.getStat(gauge));



		//substract with current price
		
		int currentValue = CarInfo.carStateTemp.getStat(gauge); 
		// The refund uses the price of the value before stepping down, which matches what plus
		// charged: going from 6 back to 5 refunds the 20000 paid to go from 5 to 6.
		int cpSlotPrice = getSlotPrice(currentValue);
		

		//deducment
		CarInfo.carStateTemp.decreaseStatByOne(gauge);

		// Cars 6 and 13 show infinite TP instead of a slot count.
		if(CarInfo.currentCar == 6 || CarInfo.currentCar == 13){
			tpLabel.text = "TP:  INFINITE";
		}else{
			tpLabel.text = "TP SLOT:  " + CarInfo.carStateTemp.tpAvailable + "/" + CarInfo.carStateTemp.maxTpAvailable;
		}
		int tp = CarInfo.listCars[CarInfo.currentCar].tpAvailable - CarInfo.carStateTemp.tpAvailable;


		

		CarInfo.upgradeCost -= cpSlotPrice;

		cpCostLabel.text = "COST:" + CpDisplay.getNumberWithCommas(CarInfo.upgradeCost)+"CP";

		//very bad codes
		fill.width = 5*CarInfo.listCars[CarInfo.currentCar].getStat(gauge);
		// Bars are 5 units per point, so a saved stat of 20 with a temporary value of 23 gives
		// widths of 100 and 115.
		tempFill.width = (int)(5f*CarInfo.carStateTemp.getStat(gauge));
		
		contentLabel.text = CarInfo.carStateTemp.getStat(gauge).ToString();

		
	}

	/// <summary>
	/// Refused when no TP remains or when the stat is at its cap. The cap is 40, or 45 for car
	/// index 12 and above, or 60 for car 13.
	/// </summary>
	public void onPlusBtnPress(){
		//reject if tp is 0
		if(CarInfo.carStateTemp.tpAvailable <= 0)return;


		//reject if would exceed the limit
		int maxStatLimit = CarInfo.currentCar >= 12?45:40;

		//fix the maxstat to 60 only for kairos garage mode
		if(CarInfo.currentCar == 13)
			maxStatLimit = 60;
		if(CarInfo.carStateTemp.getStat(gauge) >= maxStatLimit)return;

		
		CarInfo.carStateTemp.increaseStatByOne(gauge);
		//sum up the cost



		int currentValue = CarInfo.carStateTemp.getStat(gauge); 
		// Priced after the increase, so going from 5 to 6 charges the sixth point at 20000.
		int cpSlotPrice = getSlotPrice(currentValue);

		if(CarInfo.currentCar == 6 || CarInfo.currentCar == 13){
			tpLabel.text = "TP:  INFINITE";
		}else{
			tpLabel.text = "TP SLOT:  " + CarInfo.carStateTemp.tpAvailable + "/" + CarInfo.carStateTemp.maxTpAvailable;
		}
		CarInfo.upgradeCost += cpSlotPrice;
		cpCostLabel.text = "COST:" + CpDisplay.getNumberWithCommas(CarInfo.upgradeCost)+"CP";
		

		//very bad codes
		fill.width = 5*CarInfo.listCars[CarInfo.currentCar].getStat(gauge);
		tempFill.width = (int)(5f*CarInfo.carStateTemp.getStat(gauge));
		
		contentLabel.text = CarInfo.carStateTemp.getStat(gauge).ToString();


	}

	/// <summary>
	/// car stat bar values
	/// </summary>
	public void updateGaugeStatus(){

	}

	
	void getUpgradePrice(){
	}


	/// <summary>
	/// Returns the price of one point by stat value, in steps of five. For example, 23 falls in 21
	/// to 25 and costs 140000. A value of 0 or below costs 10000, and anything above 50 costs
	/// 600000.
	/// </summary>
	public int getSlotPrice(int slotId){
		/*1~5 	10000
		6~10 	20000
		11~15 	40000
		16~20 	90000
		21~25	140000
		26~30 	200000
		31~35 	250000
		36~40 	250000
		41~45	300000
		46~50	450000
		51~55	600000	*/
		if(slotId <= 5)return 10000;
		if(slotId <= 10)return 20000;
		if(slotId <= 15)return 40000;
		if(slotId <= 20)return 90000;
		if(slotId <= 25)return 140000;
		if(slotId <= 30)return 200000;
		if(slotId <= 35)return 250000;
		if(slotId <= 40)return 250000;
		if(slotId <= 45)return 300000;
		if(slotId <= 50)return 450000;
		return 600000; 
	}
}
