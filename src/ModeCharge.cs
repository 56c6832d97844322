/*
 * Runs a charge-attack mission whose target kind comes from the mission entry. A target of 0
 * counts ordinary cars through StageMaster.carCharged, and any other value counts police cars
 * through policeCharged. Start fixes goal and targetCars once. FixedUpdate then updates the meter
 * and checks only the chosen counter. Dying, reaching the destination or running out of time end
 * the run as a failure. All endings share the isGameEnded latch, so only the first is applied.
 */
using UnityEngine;

public class ModeCharge : MonoBehaviour, MissionInterface {

	private int courseLength;
	private bool isGameEnded = false;
	private int goal;
	private bool targetCars;

	void Start () {

		courseLength = (int)CourseMission.list[CourseMission.currentMission].courseLength;
		goal = (int)CourseMission.list[CourseMission.currentMission].requirement;
		// targetCars and targetName both test target == 0, so they always agree; for example, a
		// target of 2 gives "police cars" in the text and "CHARGE POLICE" on the meter.
		targetCars = CourseMission.list[CourseMission.currentMission].target == 0;
		string targetName = (CourseMission.list[CourseMission.currentMission].target == 0)? " cars":" police cars";

		PauseMenuButton.goalDescr = "Use charge attack to destroy "+ goal + targetName;
		StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 4.0f));

		StageMaster.current.countUpTimer.enabled = true;
		StageMaster.current.playerCarSingle.gameObject.SetActive(true);
	}
	
	void FixedUpdate () {
		if(isGameEnded) {
			return;
		}

		// Only the counter that matches the target is read, so charges against the other kind of
		// car never count toward the goal.
		if(targetCars) {

			MissionMeter.setPercentDone((float)StageMaster.current.carCharged / (float)goal, "CHARGE CARS");

			if(StageMaster.current.carCharged >= goal) {
				isGameEnded = true;
				StageMaster.missionResult = true;
				RaceInfo.flg_raceFinished = true;
				StageMaster.current.FinishTag.onEnter("FINISHED!!!");
				CourseMission.onMissionComplete();
				StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
			}
		} else {

			MissionMeter.setPercentDone((float)StageMaster.current.policeCharged / (float)goal, "CHARGE POLICE");

			if(StageMaster.current.policeCharged >= goal) {
				isGameEnded = true;
				StageMaster.missionResult = true;
				RaceInfo.flg_raceFinished = true;
				StageMaster.current.FinishTag.onEnter("FINISHED!!!");
				CourseMission.onMissionComplete();
				StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
			}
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

	/// <summary>
	/// Unlike the backgun and frontgun modes, this failure path also wrecks the player car before
	/// showing the banner.
	/// </summary>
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
