/*
 * Starts a networked race. Start applies the PvP rule set, places an item and activates the Photon
 * main object, telling it to generate AI only when the mission requirement is 0. Without AI,
 * FixedUpdate polls StageMaster.checkRoomState on every physics step. Dying sends the killer to
 * the other clients and places this player at the bottom of the ranking for everyone; reaching the
 * destination places them at the top and shows the place from getMyRankingAndPrize. isGameEnded
 * makes the first of these endings final.
 */
using UnityEngine;

public class ModePvp : MonoBehaviour, MissionInterface {

	private int courseLength;
	private bool isGameEnded = false;

	int wreckGoal = 100;

	private bool isGenerateAI = true;

	void Start () {

		CourseMission mission = CourseMission.list[CourseMission.currentMission];
		HeatDisplay.current.isIncreaseOnLead = true;
		StageMaster.current.setGameRules(GameRuleType.PvPMultiplayerActual);
		StageMaster.current.damageMultiplier = 1f;
		StageMaster.current.ItemManager.placeSingleItemInRange();

		StageMaster.current.countUpTimer.enabled = true;

		isGenerateAI = mission.requirement == 0;

		// generateAI is set before SetActive, so the value is already in place when the object
		// becomes active.
		StageMaster.current.photonMain.GetComponent<PhotonMain>().generateAI = mission.requirement == 0;
		StageMaster.current.photonMain.SetActive(true);
	}

	void FixedUpdate () {

		if (!isGenerateAI)
		{
			StageMaster.current.checkRoomState();
		}
	}

	#region MissionInterface implementation

	public void onPlayerDied() {

		if(isGameEnded) {
			return;
		}

		isGameEnded = true;
		StageMaster.missionResult = false;
		RaceInfo.flg_raceFinished = true;

		Debug.Log("broadcast my killer " + PlayerCar.instance.damageRecord.Killer);
		// The killer goes only to the other clients, while both ranking RPCs target All, including
		// this client.
		PhotonMain.instance.photonView.RPC("broadcastWreck", PhotonTargets.Others, PlayerCar.instance.damageRecord.Killer);
		PhotonMain.instance.photonView.RPC("inputeRankBottom", PhotonTargets.All, PhotonNetwork.player.name);

		int pos = PhotonMain.instance.getMyRankingAndPrize();

		StartCoroutine(StageMaster.current.loadScoreBoardInSec(10f, NaviInfo.UISCREEN_MULTIPLAYER_FINISH));
		PlayerCar.instance.setWrecked();
		StageMaster.current.WreckTag.onEnter("WRECKED!!!");
	}

	public void onDestinationReached () {
		if (isGameEnded)
		{
			return;
		}

		isGameEnded = true;
		StageMaster.missionResult = true;
		RaceInfo.flg_raceFinished = true;

		PhotonMain.instance.photonView.RPC("inputeRankTop", PhotonTargets.All, PhotonNetwork.player.name);

		int pos = PhotonMain.instance.getMyRankingAndPrize();

		// Index 0 is shown as 1st place and 4 as 5th; any other value shows no banner but still
		// loads the score board.
		switch (pos)
		{
			case 0:
				StageMaster.current.FinishTag.onEnter("1ST PLACE!");
				break;

			case 1:
				StageMaster.current.FinishTag.onEnter("2ND PLACE!");
				break;

			case 2:
				StageMaster.current.FinishTag.onEnter("3RD PLACE!");
				break;

			case 3:
				StageMaster.current.FinishTag.onEnter("4TH PLACE!");
				break;
				
			case 4:
				StageMaster.current.FinishTag.onEnter("5TH PLACE!");
				break;
		}

		StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f, NaviInfo.UISCREEN_MULTIPLAYER_FINISH));
	}

	public void onTimeup () {
		
	}

	#endregion
}
