/*
 * Runs a mission in which the player must destroy a set number of cars with the rear gun. Start
 * reads the target from the current CourseMission entry and shows it. FixedUpdate then compares
 * StageMaster's backgun kill counter with that target on every physics step. Dying or reaching the
 * destination ends the run as a failure, and onTimeup does nothing. Every ending sets isGameEnded
 * first, so the first outcome wins and later calls or frames change nothing.
 */
using UnityEngine;

public class ModeBackgun : MonoBehaviour, MissionInterface {

	private bool isGameEnded = false;

	private int goal = 100;

	void Start () {
		// The requirement is cast to int, which truncates a fractional value; for example, 12.7
		// becomes a goal of 12.
		goal = (int)CourseMission.list[CourseMission.currentMission].requirement;

		PauseMenuButton.goalDescr = "DESTROY "+ goal +" CARS WITH MACHINE GUN TO COMPLETE THIS MISSION!";
		StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 4.0f));

		StageMaster.current.countUpTimer.enabled = true;
		StageMaster.current.playerCarSingle.gameObject.SetActive(true);
	}

	void FixedUpdate () {
		if(isGameEnded) {
			return;
		}

		// The meter gets a 0..1 fraction while below the goal; for example, 30 kills against a
		// goal of 120 gives 0.25.
		MissionMeter.setPercentDone((float)StageMaster.current.backgunKillcount / (float)goal, "DESTROY W/BACKGUN");

		// The test uses >=, so a counter that jumps past the goal within one step still completes
		// the mission, and only once.
		if(StageMaster.current.backgunKillcount >= goal) {
			isGameEnded = true;
			StageMaster.missionResult = true;
			RaceInfo.flg_raceFinished = true;
			StageMaster.current.FinishTag.onEnter("FINISHED!!!");
			StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
			CourseMission.onMissionComplete();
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
			StageMaster.current.WreckTag.onEnter("FAILED!!!");
			StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
		}
	}

	public void onTimeup () {

	}

	#endregion
}
