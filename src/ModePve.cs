/*
 * Runs a race against four AI in which the player's finishing order earns a cash prize. Start
 * applies rule set 4 and places an item. It then spawns four AIPlayer cars with random weapons and
 * vehicle ids drawn from a band based on the selected car. FixedUpdate appends each car to
 * listWinner the first time its z passes the course length, and when that car is the player,
 * onPlayerReached ranks it and shows the place. Dying instead adds every unfinished AI and then
 * the player, so the player ranks behind them. registerRank turns the player's index in listWinner
 * into MultiplayerFinish.PlayerRank and RaceInfo.CPWON.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModePve : MonoBehaviour, MissionInterface {

	private int courseLength;
	private bool isGameEnded = false;
	private int totalNpcCount = 0;

	private List<AI_CarState> listWinner;
	private List<AI_CarState> listLoser;

	public Vector3[] availableXStartPos = {
		new Vector3(3,0,0),
		new Vector3(-3,0,0),
		new Vector3(6,0,0),
		new Vector3(-6,0,0)
	};

	void Start () {

		HeatDisplay.current.isIncreaseOnLead = true;
		MultiplayerFinish.PlayerKilled = 0;
		listWinner = new List<AI_CarState>();
		listLoser = new List<AI_CarState>();

		StageMaster.current.setGameRules(4);
		StageMaster.current.damageMultiplier = 1f;

		StageMaster.current.ItemManager.placeSingleItemInRange();

		StageMaster.current.countUpTimer.enabled = true;
		StageMaster.current.playerCarSingle.gameObject.SetActive(true);

		// Vehicle id bands are half-open, since Random.Range with ints excludes max. Selected cars
		// 0-3 give ids 0-3, 4-7 give 4-7, 8-11 give 8-11, and 12 or more give 9-13; for example,
		// selectedCar 6 draws an id from 4 to 7.
		int min = 0;
		int max = 4;
		int carConfig = CarInfo.selectedCar;
		if (carConfig < 4)
		{
			min = 0;
			max = 4;
		}
		else if (carConfig < 8)
		{
			min = 4;
			max = 8;
		}
		else if (carConfig < 12)
		{
			min = 8;
			max = 12;
		}
		else
		{
			min = 9;
			max = 14;
		}
		int npcAmt = 4;

		for (int i = 0; i < npcAmt; i++) {
			// Two random weapons from 0..5 plus a fixed 6. A duplicate first pair is redrawn only
			// once, so it can still repeat.
			int[] listWeaponRandom = {Random.Range(0,6), Random.Range(0,6), 6};
			int[] listWeaponAmmu = {20,20,4};

			if(listWeaponRandom[0] == listWeaponRandom[1]) {
				listWeaponRandom[1] = Random.Range(0,6);
			}

			// Weapons 0 and 3 get 4 ammo instead of 20; the fixed third weapon already has 4.
			for (int j = 0; j < listWeaponRandom.Length; j++) {
				if(listWeaponRandom[j] == 0) {
					listWeaponAmmu[j] = 4;
				} else if(listWeaponRandom[j] == 3) {
					listWeaponAmmu[j] = 4;
				}
			}

			// As i runs from 0 to 3, the slots are taken in reverse, giving x = -6, 6, -3, 3.
			var vectPos = availableXStartPos[3-i];

			int aiId = Random.Range(min,max);
			
			AI_StatObject aiStat = new AI_StatObject(
				aiId,
				listWeaponRandom,
				listWeaponAmmu,
				1f,
				1f,
				Random.value);
			
			int[]data = new int[]
			{ 
				aiId, // vehicle ID
				100, // ARMOR - durability stat
				0, // fuel
				1, // endurance
				RaceInfo.tech[2], // tech level
			};
			var dataNullable = new object[] {
				data,
				vectPos,
				"ai_" + i
			};
			GameObject aiPlayer = (GameObject)GameObject.Instantiate(Resources.Load("AIPlayer"),vectPos, Quaternion.identity);
			aiPlayer.GetComponent<AI_Player>().myStat = aiStat;
			totalNpcCount++;
		}
	}

	void FixedUpdate () {

		if(isGameEnded) {
			return;
		}

		for(int i = 0; i < StageMaster.current.listAIPlayer.Count; i++) {
			AI_CarState ai = StageMaster.current.listAIPlayer[i];

			// isFinished makes sure each car is added only once, so the order of listWinner is the
			// order in which cars crossed.
			if(!ai.isFinished && ai.pos.z > RaceInfo.currentCourseLength) {
				ai.isFinished = true;
				listWinner.Add(ai);

				if(ai == PlayerCar.state) {
					onPlayerReached();
				}
			}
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

		// Every unfinished non-player car is placed ahead of the player. For example, dying after
		// one AI has finished puts the player at index 4, for a prize of 5000.
		foreach (AI_CarState ai in StageMaster.current.listAIPlayer) {
			if(ai.carType != AI_CarState.vehicleType.PLAYER && !ai.isFinished) {
				ai.isFinished = true;
				listWinner.Add(ai);
			}
		}	

		listWinner.Add(PlayerCar.state);
		registerRank();

		StartCoroutine(StageMaster.current.loadScoreBoardInSec(10f, NaviInfo.UISCREEN_MULTIPLAYER_FINISH));
		PlayerCar.instance.setWrecked();
		StageMaster.current.WreckTag.onEnter("WRECKED!!!");
	}

	public void onPlayerReached () {
		// isGameEnded is set before the flag check, so a later death can't re-rank.
		// RaceInfo.flg_raceFinished stops the ranking from running again if the race was already
		// marked finished.
		isGameEnded = true;

		if(!RaceInfo.flg_raceFinished) {
			RaceInfo.flg_raceFinished = true;
			StageMaster.missionResult = true;
			int finishedPos = registerRank();

			switch (finishedPos) {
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
	}

	public void onDestinationReached () {

	}

	public void onTimeup () {
		
	}

	#endregion

	/// <summary>
	/// Returns the player's index in listWinner, or 4 if the player is absent; if the player
	/// appears twice, the last index wins. Index 0 pays 35000 and index 4 pays 5000. An index above
	/// 4 is still stored as the rank but leaves CPWON unchanged.
	/// </summary>
	public int registerRank() {
		int finishedPosition = 4;
		
		for(int i = 0; i < listWinner.Count; i++) {
			if(listWinner[i] == PlayerCar.state) {
				finishedPosition = i;
			}
		}

		MultiplayerFinish.PlayerRank = finishedPosition;

		switch (finishedPosition) {
		case 0:
			RaceInfo.CPWON = 35000;
			
			break;
			
		case 1:
			RaceInfo.CPWON = 25000;

			break;
			
		case 2:
			RaceInfo.CPWON = 15000;

			break;
			
		case 3:
			RaceInfo.CPWON = 10000;

			break;
			
		case 4:
			RaceInfo.CPWON = 5000;

			break;
		}

		return finishedPosition;
	}
}
