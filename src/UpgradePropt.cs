/*
 * Confirms a tuning upgrade on CarInfo.currentCar. A yes click pays CarInfo.upgradeCost, commits
 * the edited carStateTemp into listCars and refreshes both stats panels. It then closes through
 * onButtonNoClick, updates missions, saves, and replaces carStateTemp with a copy of the committed
 * entry for further edits.
 */
using UnityEngine;

public class UpgradePropt : MonoBehaviour
{
	public UILabel labelCost;

	public StatsPanel statsPan;

	public StatsPanel statsPan_tunning;

	private bool isQuitToCarScreen;

	public void onEnter()
	{
		gameObject.SetActive(true);
		GetComponent<UIPanel>().alpha = 0f;
		GetComponent<UIPlayTween>().Play(true);
	}

	public void onExit()
	{
		gameObject.SetActive(false);
	}

	public static string numberWithCommas(int x)
	{
		// Adds culture-specific thousands separators and no decimals, so 1234567 gives "1,234,567"
		// in en-US.
		return string.Format("{0:n0}", x);
	}

	public void onButtonNoClick()
	{
		gameObject.SetActive(false);
		// setQuitToCarmodelScreen decides whether closing the prompt shows the car preview again.
		if (isQuitToCarScreen)
		{
			statsPan.setUICarModel(true);
		}
	}

	public void onButtonYesClick()
	{
		CarInfo.cpAvailable -= CarInfo.upgradeCost;
		SaveDataManager.saveCP();
		CarInfo.listCars[CarInfo.currentCar] = CarInfo.carStateTemp;
		statsPan.resetStats(CarInfo.currentCar);
		statsPan_tunning.resetStats(CarInfo.currentCar);
		onButtonNoClick();
		CpDisplay.current.updateCP();
		MissionGrid.list_missionVar[3]++;
		// Counts cars whose tpAvailable is exactly zero and stores the count in mission slot 4.
		int fullyTunedCount = 0;
		foreach (CarStats car in CarInfo.listCars)
		{
			if (car.tpAvailable == 0)
			{
				fullyTunedCount++;
			}
		}
		MissionGrid.list_missionVar[4] = fullyTunedCount;
		SaveDataManager.saveAll();
		CarInfo.carStateTemp = CarInfo.listCars[CarInfo.currentCar].makeACopy();
		// After the new copy is taken, zero TP left shows the fully-tuned message.
		if (CarInfo.carStateTemp.tpAvailable == 0)
		{
			TutorialManager.instance.onErrorMessage("CONGRATULATIONS, YOU HAVE FULLY TUNED THIS CAR.\n TO FURTHER TUNE THIS CAR, TAP ON THE TP SLOT EXPANSION BUTTON ON THE BOTTOM LEFT OF THE SCREEN.");
		}
	}

	public void setQuitToCarmodelScreen(bool b)
	{
		isQuitToCarScreen = b;
	}
}
