/*
 * Runs a combo mission. The goal comes from the current CourseMission requirement. On each physics
 * step the current combo level is read from ComboDisplay, and the mission succeeds once that level
 * reaches the goal. Dying or reaching the destination fails the run, and onTimeup does nothing.
 * isGameEnded latches whichever outcome comes first.
 */
using UnityEngine;

public class ModeCombo : MonoBehaviour, MissionInterface {

	private bool isGameEnded = false;

	int goal = 100;

	void Start () {

		goal = (int)CourseMission.list[CourseMission.currentMission].requirement;

		// The goal text carries no number; the required level is visible only as the meter's
		// fraction.
		PauseMenuButton.goalDescr = "DESTROY CARS ON THE ROAD ON STREAK TO FEED YOUR COMBO METER!";
		StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 4.0f));

		StageMaster.current.countUpTimer.enabled = true;
		StageMaster.current.playerCarSingle.gameObject.SetActive(true);
	}
	
	void FixedUpdate () {
		if(isGameEnded) {
			return;
		}

		// The level is polled once per physics step, so the mission only sees a level that is at
		// or above the goal at the moment it is read.
		int comboLvl = ComboDisplay.instance.getComboLv();

		MissionMeter.setPercentDone((float)comboLvl / (float)goal, "ACHIEVE COMBO");

		if(comboLvl >= goal) {
			isGameEnded = true;
			StageMaster.missionResult = true;
			RaceInfo.flg_raceFinished = true;
			StageMaster.current.FinishTag.onEnter("FINISHED!!!");
			CourseMission.onMissionComplete();
			StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
		}
	}

	#region MissionInterface implementation

	public void onPlayerDied() {
		if(!isGameEnded) {
			isGameEnded = true;
			StageMaster.missionResult = false;
			RaceInfo.flg_raceFinished = true;
			PlayerCar.instance.setWrecked();
			StageMaster.current.WreckTag.onEnter("WRECKED!!!");
			StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
		}
	}

	public void onDestinationReached () {
		if(!isGameEnded) {
			isGameEnded = true;
			StageMaster.missionResult = false;
			RaceInfo.flg_raceFinished = true;
			PlayerCar.instance.setWrecked();
			StageMaster.current.WreckTag.onEnter("FAILED!!!");
			StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
		}
	}

	public void onTimeup () {

	}

	#endregion
}
