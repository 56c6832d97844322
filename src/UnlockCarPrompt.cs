/*
 * Confirmation prompt for unlocking CarInfo.currentCar. onEnter shows the cost, fades the panel in
 * and remembers the currency to use. A yes click charges CP or diamonds, marks the car unlocked,
 * saves, refreshes the stats panel and updates mission counters.
 */
using UnityEngine;

public class UnlockCarPrompt : MonoBehaviour
{
	public GoogleAnalyticsV3 GA3;

	public UILabel labelCost;

	public StatsPanel statsPan;

	public UIPlayTween playTween;

	private bool isBuyWithCp;

	public void onEnter(string cost, bool isWithCp)
	{
		labelCost.text = cost;
		GetComponent<UIPanel>().alpha = 0f;
		gameObject.SetActive(true);
		playTween.resetOnPlay = true;
		playTween.Play(true);
		isBuyWithCp = isWithCp;
	}

	public void onExit()
	{
		gameObject.SetActive(false);
	}

	public void onButtonYesClick()
	{
		if (isBuyWithCp)
		{
			// The price is taken from the car's entry in the CP or diamond price table, not from
			// the label text.
			CarInfo.cpAvailable -= CarInfo.CarPrice[CarInfo.currentCar];
			GA3.LogEvent("Unlock Car", "With CP", "car " + CarInfo.currentCar.ToString(), 1L);
		}
		else
		{
			CarInfo.diamondAvailable -= CarInfo.CarDiamondCost[CarInfo.currentCar];
			GA3.LogEvent("Unlock Car", "With Diamond", "car " + CarInfo.currentCar.ToString(), 1L);
		}
		CarInfo.carOwned++;
		SaveDataManager.savePlayerPoint();
		SaveDataManager.saveCP();
		CarInfo.listCars[CarInfo.currentCar].isUnlocked = true;
		onExit();
		statsPan.resetStats(CarInfo.currentCar);
		statsPan.btnUnlock.PlayReverse();
		// Mission slot 2 counts unlock actions. Slot 34 is set below to a full recount of unlocked
		// cars, so it includes cars that start out unlocked.
		MissionGrid.list_missionVar[2]++;
		int unlockedCount = 0;
		foreach (CarStats car in CarInfo.listCars)
		{
			if (car.isUnlocked)
			{
				unlockedCount++;
			}
		}
		MissionGrid.list_missionVar[34] = unlockedCount;
		SaveDataManager.saveMissions();
		SaveDataManager.saveAllCarStats();
	}
}
