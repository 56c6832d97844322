/*
 * Runs a survival race with five difficulty tiers. The mission requirement selects an index into
 * the tuning arrays, which set NPC damage, the maximum number of active police cars and the police
 * and helicopter respawn intervals. FixedUpdate counts two cooldowns down. When one drops below
 * zero, it is reloaded from the chosen tier and its spawn check runs. Reaching the destination
 * wins, dying fails, and onTimeup does nothing.
 */
using UnityEngine;

public class ModeMostwanted : MonoBehaviour, MissionInterface {

	private bool isGameEnded = false;

	/// <summary>
	/// Tier index 0..4, shared by all four arrays; a value outside that range makes the array reads
	/// throw IndexOutOfRangeException.
	/// </summary>
	private int cursor = 0;

	public float[] 	npcWeaponDamage = {1f,1f,1.5f,2f,3f};
	public float[] 	maxPoliceCount = {2f,2f,3f,3f,3f};
	public int[] 	listHeliCooldown = {10,10,8,5,3};
	public int[] 	listPoliceCooldown = {10,8,5,3,2};

	/// <summary>
	/// The 8 and 15 starting values apply only to the first spawn; after that the tier's values are
	/// used. For example, at tier 4 the first police check comes after 8, then every 2.
	/// </summary>
	private float cooldown = 8f;

	private float cooldownHeli = 15f;

	void Start () {
		cursor = (int)CourseMission.list[CourseMission.currentMission].requirement;
		StageMaster.current.npcDamageMultiplier = npcWeaponDamage[cursor];

		PauseMenuButton.goalDescr = "SURVIVE AND REACH THE GOAL.";
		StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 5f));

		StageMaster.current.countUpTimer.enabled = true;
		StageMaster.current.playerCarSingle.gameObject.SetActive(true);

		StageMaster.current.PoliceMark.SetActive(false);
	}
	
	void FixedUpdate () {
		if(isGameEnded) {
			return;
		}

		// Inside FixedUpdate, Time.deltaTime gives the fixed timestep, so the cooldowns track game
		// time.
		cooldown -= Time.deltaTime;
		if(cooldown < 0) {
			cooldown = listPoliceCooldown[cursor];
			checkAndGenerateNPC();
		}

		cooldownHeli -= Time.deltaTime;
		if(cooldownHeli < 0) {
			cooldownHeli = listHeliCooldown[cursor];
			checkAndGenerateHeli();
		}
	}

	/// <summary>
	/// Counts the active police cars in the generator pool and remembers the last inactive one
	/// seen. That entry is passed to resetCarParameters only when fewer than the tier's maximum are
	/// active. For example, at tier 2, with 2 active and one idle, the idle one is reset; with 3
	/// active, nothing happens.
	/// </summary>
	public void checkAndGenerateNPC() {

		int npcCount = 0;
		PoliceCarV2 unUsedNpcCar = null;
		foreach(PoliceCarV2 policeCar in CarGenerator.instance.listPoliceCar) {
			if(policeCar.gameObject.activeSelf) {
				npcCount++;
			} else {
				unUsedNpcCar = policeCar;
			}
		}

		if(npcCount < maxPoliceCount[cursor] && unUsedNpcCar != null) {
			unUsedNpcCar.resetCarParameters();
		}
	}

	/// <summary>
	/// No count is checked here; turnOnHeli(true) is called every time the helicopter cooldown
	/// expires.
	/// </summary>
	public void checkAndGenerateHeli() {		
		StageMaster.current.turnOnHeli(true);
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
			StageMaster.missionResult = true;
			RaceInfo.flg_raceFinished = true;
			StageMaster.current.FinishTag.onEnter("FINISHED!!!");
			CourseMission.onMissionComplete();
			StartCoroutine(StageMaster.current.loadScoreBoardInSec(5.0f, NaviInfo.UISCREEN_RACEFINISHED));
		}
	}

	public void onTimeup () {

	}

	#endregion
}
