/*
 * Runs an elimination race. Start spawns one AIPlayer for each AI_StatObject in the mission, at
 * the next listed x offset. onDestinationReached removes the rearmost car in
 * StageMaster.listAIPlayer. FixedUpdate fails the player when all but one listed car are past the
 * course length while the player is not. The player wins when the NPC death count equals the
 * number of AI spawned at the moment of an elimination. FixedUpdate does not test isGameEnded
 * itself; the guard inside onAIDestinationReached stops that failure from repeating.
 */
using UnityEngine;

public class ModeLastmanStanding : MonoBehaviour, MissionInterface {

	private int courseLength;
	private bool isGameEnded = false;
	private int totalNpcCount = 0;

	/// <summary>
	/// Index of the next unused offset; it only grows, so each offset is handed out at most once.
	/// </summary>
	private int xPosInterator = 0;
	private int[] availableXStartPos = {3,-3,6,-6};

	void Start () {

		CourseMission mission = CourseMission.list[CourseMission.currentMission];
		courseLength = (int)CourseMission.list[CourseMission.currentMission].courseLength;

		PauseMenuButton.goalDescr = "Last place will be eliminated at each check point, survive until the last check point!";
		StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 5f));

		StageMaster.current.countUpTimer.enabled = true;
		StageMaster.current.playerCarSingle.gameObject.SetActive(true);

		foreach (AI_StatObject ai in mission.listAIPlayer) {
			GameObject aiPlayer = (GameObject)GameObject.Instantiate(Resources.Load("AIPlayer"), new Vector3(getNextVailablePos(),0f,0f), Quaternion.identity);
			aiPlayer.GetComponent<AI_Player>().myStat = ai;
			totalNpcCount++;
		}
	}

	/// <summary>
	/// Returns the offsets in the order 3, -3, 6, -6. A fifth call logs and returns 0, so any
	/// further AI share x 0.
	/// </summary>
	public int getNextVailablePos() {
		if(xPosInterator >= availableXStartPos.Length) {
			Debug.Log("out of bound");
			return 0;
		}

		int xRes = availableXStartPos[xPosInterator];
		Debug.Log(xRes);
		xPosInterator++;

		return xRes;
	}

	void FixedUpdate () {
		// Checks only once a PlayerCar exists and reports ready, so the failure can't fire before
		// play begins.
		if(PlayerCar.instance != null && PlayerCar.instance.isReadyToPlay) {
			int npcInGoal = 0;
			for(int i = 0; i < StageMaster.current.listAIPlayer.Count; i++) {
				AI_CarState ai = StageMaster.current.listAIPlayer[i];
				
				if(ai.pos.z > RaceInfo.currentCourseLength) {
					npcInGoal++;
				}
			}

			// With four listed cars, for example, three past the course length while
			// PlayerCar.zPos is still short of it fails the player.
			if(npcInGoal >= StageMaster.current.listAIPlayer.Count - 1 && PlayerCar.zPos < RaceInfo.currentCourseLength) {
				onAIDestinationReached();
			}
		}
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

	public void onPlayerDied() {
		if(isGameEnded) {
			return;
		}

		isGameEnded = true;
		StageMaster.missionResult = false;
		RaceInfo.flg_raceFinished = true;
		PlayerCar.instance.setWrecked();
		StageMaster.current.WreckTag.onEnter("WRECKED!!!");
		StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
	}

	/// <summary>
	/// Called at each checkpoint: the car with the lowest z among listAIPlayer is treated as last.
	/// An empty list leaves lastCar null and the carType read throws.
	/// </summary>
	public void onDestinationReached () {
		// Tracks the rearmost car so far; only a strictly smaller z replaces it, so on a tie the
		// earlier list entry is chosen.
		AI_CarState lastCar = null;
		for(int i = 0; i < StageMaster.current.listAIPlayer.Count; i++) {
			AI_CarState ai = StageMaster.current.listAIPlayer[i];
			
			if(lastCar == null) {
				lastCar = ai;
				continue;
			}

			if(lastCar.pos.z > ai.pos.z) {
				lastCar = ai;
			}
		}
		
		// The win is tested only here, right after an AI is eliminated, against the count spawned
		// in Start.
		if(lastCar.carType == AI_CarState.vehicleType.AI_PLAYER) {
			lastCar.onDeath(false);
			
			if(StageMaster.current.npcDeathcount == totalNpcCount && !isGameEnded) {
				isGameEnded = true;
				StageMaster.missionResult = true;
				RaceInfo.flg_raceFinished = true;
				StageMaster.current.WreckTag.onEnter("FINISH!!!");
				CourseMission.onMissionComplete();
				StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
			}
			
		} else if (lastCar.carType == AI_CarState.vehicleType.PLAYER) {
			// If the player is rearmost while AI remain, the run fails through the same path as
			// being overtaken; a car of any other type is neither eliminated nor ends the run.
			if(StageMaster.current.npcDeathcount < totalNpcCount && !isGameEnded) {
				onAIDestinationReached();
			}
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
