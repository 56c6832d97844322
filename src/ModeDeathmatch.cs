/*
 * Sets up an elimination match against AI cars. Start applies rule set 4, stops AI from picking up
 * items, starts a 150 countdown and spawns one AIPlayer prefab for each AI_StatObject in the
 * mission. FixedUpdate wins once StageMaster's NPC death count reaches the number of AI spawned.
 * Dying, timing out or onAIDestinationReached fail the run. isGameEnded latches the first outcome.
 */
using UnityEngine;

public class ModeDeathmatch : MonoBehaviour, MissionInterface {

	private int courseLength;
	private bool isGameEnded = false;
	private int totalNpcCount = 0;

	public int[] availableXStartPos = {3,-3,6,-6};

	void Start () {
		CourseMission mission = CourseMission.list[CourseMission.currentMission];
		StageMaster.current.IsAiAbleToPickupItem = false;
		StageMaster.current.setGameRules(4);
		// In this mode the requirement is not a kill goal; its value goes straight into the ammo
		// spawn rate.
		StageMaster.current.ammoSpawnRate = mission.requirement;
		courseLength = (int)CourseMission.list[CourseMission.currentMission].courseLength;

		PauseMenuButton.goalDescr = "Destroy all other player to win.";
		StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 5f));
		
		StageMaster.current.countDownTimer.resetTime(150);
		StageMaster.current.countDownTimer.enabled = true;
		StageMaster.current.playerCarSingle.gameObject.SetActive(true);
		StageMaster.current.playerCarSingle.gameObject.SetActive(true);

		// Each AI takes the next free x from availableXStartPos at y and z 0. totalNpcCount counts
		// the spawns, so the win check matches the number actually created.
		foreach (AI_StatObject ai in mission.listAIPlayer) {
			GameObject aiPlayer = (GameObject)GameObject.Instantiate(Resources.Load("AIPlayer"), new Vector3(getNextVailablePos(),0,0), Quaternion.identity);
			aiPlayer.GetComponent<AI_Player>().myStat = ai;
			totalNpcCount++;
		}
	}

	/// <summary>
	/// Hands out start x values in array order and marks each used slot with 999; for example, the
	/// first three calls return 3, -3 and 6. Once all four slots are used it returns 0, so a fifth
	/// AI starts at x 0. The array is public and changed in place, so used slots stay used for as
	/// long as this component lives.
	/// </summary>
	public int getNextVailablePos() {

		for (int i = 0; i < availableXStartPos.Length; i++) {
			if(availableXStartPos[i] != 999) {
				int xPos = availableXStartPos[i];
				availableXStartPos[i] = 999;
				return xPos;
			}
		}

		return 0;
	}

	void FixedUpdate () {
		
		if(isGameEnded) {
			return;
		}

		// With no AI spawned the target is 0, so any non-negative death count wins on the first
		// step.
		if(StageMaster.current.npcDeathcount >= totalNpcCount) {
			onAllAIKilled();
		}

		// The meter is updated after the win check, so the winning step still shows the full
		// fraction once, and later steps return early.
		MissionMeter.setPercentDone((float)StageMaster.current.npcDeathcount / (float)totalNpcCount, "PLAYER KILL");
	}

	#region MissionInterface implementation

	public void onAIDestinationReached () {
		if(!isGameEnded) {
			isGameEnded = true;
			StageMaster.missionResult = false;
			RaceInfo.flg_raceFinished = true;
			StageMaster.current.WreckTag.onEnter("FAILED!!!");
			StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
		}
	}

	public void onAllAIKilled () {
		if(!isGameEnded) {
			isGameEnded = true;
			StageMaster.missionResult = true;
			RaceInfo.flg_raceFinished = true;
			StageMaster.current.WreckTag.onEnter("FINISH!!!");
			CourseMission.onMissionComplete();
			StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
		}
	}

	public void onPlayerDied() {
		if(!isGameEnded) {
			isGameEnded = true;
			StageMaster.missionResult = false;
			RaceInfo.flg_raceFinished = true;
			StageMaster.current.WreckTag.onEnter("FAILED!!!");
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
