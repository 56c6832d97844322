/*
 * Runs a timed mission to wreck a set number of cars. Start loads the goal from the current
 * CourseMission, resets and enables the countdown at 55, and sets the ammo spawn rate to 0.25.
 * FixedUpdate compares StageMaster's car destroy count with the goal. onTimeup and onPlayerDied
 * end the run as a failure. isGameEnded is the one latch shared by all endings, so only the first
 * outcome takes effect, and reaching the destination neither wins nor loses here.
 */
using UnityEngine;

public class ModeCarwreck : MonoBehaviour, MissionInterface {

	private int courseLength;
	private bool isGameEnded = false;

	int wreckGoal = 100;

	void Start () {

		// The int cast truncates the requirement; for example, 24.9 gives a goal of 24.
		wreckGoal = (int)CourseMission.list[CourseMission.currentMission].requirement;
		courseLength = (int)CourseMission.list[CourseMission.currentMission].courseLength;

		PauseMenuButton.goalDescr = "WRECK "+ wreckGoal +" CARS TO COMPLETE THIS MISSION!";
		StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 4.0f));

		// The countdown is reset before it is enabled, so this mission always starts it from 55.
		StageMaster.current.countDownTimer.resetTime(55);
		StageMaster.current.countDownTimer.enabled = true;
		StageMaster.current.playerCarSingle.gameObject.SetActive(true);

		StageMaster.current.ammoSpawnRate = .25f;
	}
	
	void FixedUpdate () {
		if(isGameEnded) {
			return;
		}

		MissionMeter.setPercentDone((float)StageMaster.current.carDestroyCount / (float)wreckGoal, "CARS WRECK");

		// Reaching the goal latches isGameEnded, so the meter stops updating and this success
		// block runs only once.
		if(StageMaster.current.carDestroyCount >= wreckGoal) {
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

	}

	public void onTimeup () {
		if(!isGameEnded) {
			isGameEnded = true;
			StageMaster.missionResult = false;
			RaceInfo.flg_raceFinished = true;
			StageMaster.current.WreckTag.onEnter("TIME UP!");
			StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
		}
	}

	#endregion
}
