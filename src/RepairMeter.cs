/*
 * Shows a repair countdown for a broken car in single-player or garage view and hides it
 * everywhere else. When the tracked car changes, it recomputes elapsed time from the stored break
 * time in Unix seconds and marks the car working at once if the repair is already due. After that
 * it adds each step's time, updates the label and fill bar for both views, and shows fire while
 * the car is under 30% repaired.
 */
using UnityEngine;
using System;

public class RepairMeter : MonoBehaviour
{
	public Transform smokeFire;
	public GameObject fire;
	public GameObject smoke;
	public GameObject smokefireCam;

	public GameObject repairUIs;
	public GameObject repairUIs_garage;

	private CarStats currentCar;

	public UILabel label_timeRemain;
	public UILabel label_timeRemainGarage;
	public UISprite sprite_bar;
	public UISprite sprite_barGarage;
	public UISprite sprite_barBg;
	public UISprite meterBg;

	public GameObject repairBtn;

	private float timePassed;
	private int localSelectedCar = -1;
	private int localCurentCar = -1;

	void FixedUpdate()
	{
		if(NaviInfo.isInSinglePlayer || NaviInfo.isInGarage)
		{
			bool flg_needUpdate = false;

			// Single-player follows the selected car and the garage follows the current car.
			// currentCar starts null, so the first step always counts as a change.
			if(NaviInfo.isInSinglePlayer && currentCar != CarInfo.listCars[CarInfo.selectedCar])
			{
				currentCar = CarInfo.listCars[CarInfo.selectedCar];
				flg_needUpdate = true;
			}
			else if(NaviInfo.isInGarage && currentCar != CarInfo.listCars[CarInfo.currentCar])
			{
				currentCar = CarInfo.listCars[CarInfo.currentCar];

				flg_needUpdate = true;
			}

			if(flg_needUpdate)
			{
				if(currentCar.isWorking)
				{
					repairUIs.SetActive(false);
					repairUIs_garage.SetActive(false);
					smokeFire.gameObject.SetActive(false);
					smokefireCam.SetActive(false);
				}
				else
				{
					TimeSpan sinceEpoch = DateTime.UtcNow - new DateTime(1970, 1, 1);
					int secondNow = (int) sinceEpoch.TotalSeconds;

					timePassed = secondNow - currentCar.timeCarBroken;

					Debug.Log(secondNow+"/"+currentCar.timeCarBroken+" diff:"+timePassed);
					if(timePassed >= CarInfo.repairTime[currentCar.id])
					{
						currentCar.setCarWorkingState(true);
						// Returning skips this step's display; the next step sees a working car
						// and hides the UI.
						return;
					}
				}
			}

			if(!currentCar.isWorking)
			{
				// Inside FixedUpdate, Time.deltaTime gives the fixed step, so the total grows by
				// physics time between resyncs.
				timePassed += Time.deltaTime;
				if (timePassed >= CarInfo.repairTime [currentCar.id]) {
					currentCar.setCarWorkingState (true);
				}
				// E.g. with a repair time of 600 and 120 passed, 480 remain and the bar sits at
				// 0.2, so fire shows.
				int timeRemain = CarInfo.repairTime[currentCar.id] - (int)timePassed;
				label_timeRemain.text = CountdownTimer.getFormatedTimeInStringWithHour(timeRemain);
				label_timeRemainGarage.text = label_timeRemain.text;
				sprite_bar.fillAmount = timePassed / CarInfo.repairTime[currentCar.id];
				sprite_barGarage.fillAmount = sprite_bar.fillAmount;

				repairUIs.SetActive(true);
				repairUIs_garage.SetActive(true);
				smokefireCam.SetActive(true);
				smokeFire.gameObject.SetActive(true);
				if(!currentCar.isWorking) {
					fire.SetActive(sprite_bar.fillAmount < 0.3f);
				}
			}
			else
			{
				if(repairUIs.activeSelf)
				{
					repairUIs.SetActive(false);
					repairUIs_garage.SetActive(false);
					smokeFire.gameObject.SetActive(false);
					smokefireCam.SetActive(false);
				}
			}
		}
		else
		{
			repairUIs.SetActive(false);
			repairUIs_garage.SetActive(false);
			smokeFire.gameObject.SetActive(false);
			smokefireCam.SetActive(false);
		}
	}
}
