/*
 * Runs a mission to destroy a set number of police cars with the front cannon. Start loads the
 * goal from the current CourseMission and enables the count-up timer. FixedUpdate compares
 * StageMaster's frontgun kill counter with the goal on every physics step. Dying or reaching the
 * destination ends the run as a failure, and onTimeup does nothing. isGameEnded makes the first
 * outcome final.
 */
using UnityEngine;

public class ModeFrontgun : MonoBehaviour, MissionInterface {

	private bool isGameEnded = false;

	private int goal = 100;

	void Start () {

		// The int cast truncates the requirement toward zero; for example, 9.9 gives a goal of 9.
		goal = (int)CourseMission.list[CourseMission.currentMission].requirement;

		PauseMenuButton.goalDescr = "DESTROY "+ goal +" POLICE CARS WITH FRONT CANNON!";
		StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 4.0f));
		
		StageMaster.current.countUpTimer.enabled = true;
		StageMaster.current.playerCarSingle.gameObject.SetActive(true);
	}

	void FixedUpdate () {
		if(isGameEnded) {
			return;
		}

		MissionMeter.setPercentDone((float)StageMaster.current.frontgunKillcount / (float)goal, "DESTROY W/FRONTGUN");

		// The test uses >=, so a counter that passes the goal within one step still completes the
		// mission, and only once.
		if(StageMaster.current.frontgunKillcount >= goal) {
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
			StageMaster.current.WreckTag.onEnter("FAILED!!!");
			StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
		}
	}

	public void onTimeup () {

	}

	#endregion
}
