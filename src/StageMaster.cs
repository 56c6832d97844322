/*
 * Runs one race scene as its hub. Awake resets the per-race static counters and publishes the
 * instance through current. Start then chooses the course settings, places the goal marker and
 * attaches one mission-rule component, which later receives the goal, death, timeout and weapon
 * events forwarded from here. Update compares the player's z position with
 * RaceInfo.currentCourseLength, and in endless runs pushes that goal forward one segment at a
 * time. Car, weapon and network code report wrecks, kills and finishes through the public methods,
 * which show banners and send Photon RPCs. Leaving the race goes through loadScoreBoardInSec or
 * onMultiplayerDisconnected, which save progress, clear the static instances through cleanUp and
 * load the title scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageMaster : MonoBehaviour {


	/// <summary>
	/// Replaced by an empty list in every Awake, so it only holds names from the current race.
	/// </summary>
	public static List<string> playerMet;

	public GameObject PoliceMark;


	public GoogleAnalyticsV3 GA3;

	public bool IsAiAbleToPickupItem = true;
	public float npcDamageMultiplier = 1f;
	public float damageMultiplier = 1f;
	public bool isShootingPlayer = true;

	/// <summary>
	/// Values that setGameRules stores in nukeEffect.
	/// </summary>
	public const int NUKE_NO_BROADCAST = 0;
	public const int NUKE_RED = 1;
	public const int NUKE_GREEN = 2;

	public float ammoSpawnRate = 0.1f;

	/*-------------------------------*/
	/* Game Rule*/
	/*-------------------------------*/


	// rule current rule
	public CourseMission.GameRule currentGameRule;

	public int npcDeathcount;

	/*-------------------------------*/
	/* Mission Tracker*/
	/*-------------------------------*/



	// rule mission meter
	public GameObject missionMeter;

	//timer attack
	public bool isInfinite = false;
	public TimeCounter countUpTimer;
	public CountdownTimer countDownTimer;

	public PauseMenuButton pauseMenu;


	public PlayerSoundManager sfxManager;

	//rule for survival mission
	public bool isRepairShared=false;


	public bool spawnAmmo;
	public int nukeEffect=0;




	/// <summary>
	/// Seven per-race slots, reallocated as zeros in each Awake.
	/// </summary>
	public static int[] TechUsedIngame;
	

	/// <summary>
	/// Set in Awake and set to null in cleanUp, so it stays null from leaving one race until the
	/// next race scene's Awake.
	/// </summary>
	public static StageMaster current;


	//track swaper
	public TrackSwaper trackManager;

	public Transform MainCam;
	public GameObject playerCarSingle;
	public Transform checkerMark;
	public Transform mPlayerTransform;
	public FinishPan mFinishPan;
	public Helicopter heli;

	public InfinityOnlineManager infinityManager;
	public GameObject photonMain;

	public bool autoDetermineMultiplayerMode;
	public bool isMultiplayer;
	/// <summary>
	/// Set when the exit coroutine starts. It blocks a second exit and stops Update's goal checks
	/// for the rest of the scene.
	/// </summary>
	bool isLoadingTitle=false;

	public AI_CarState leadingCar;

	/// <summary>
	/// Static result read on the way out: loadScoreBoardInSec counts a failure when it is false,
	/// and cleanUp logs success or fail from it. It must be set before either of them runs.
	/// </summary>
	public static bool missionResult;


	public List<int> DailyMissionVar;
	public List<int> MissionVar;


	public MapItemManager ItemManager;

	//checkpointtag
	public CheckPointText CheckpointTag;
	public CheckPointText FinishTag;
	public CheckPointText WreckTag;
	public CheckPointText PlayerWreck;
	public CheckPointText KillPlayer;


	/// <summary>
	/// The mode component attached by setMission for the active rule. Goal, death, timeout and
	/// weapon events are forwarded to it.
	/// </summary>
	MissionInterface missionRule;


	public bool isTestingMultiplayer=false;
	public GoalCounter gCounter;
	public GoalCounter cCounter;




	/// <summary>
	/// Per-race tallies that updateMissionVar folds into saved mission progress when the race ends.
	/// </summary>
	public int nukeDodged;
	public int comboAchieved; 
	public int opponentDestroyCount;
	public int carDestroyCount;
	public int policeDestroyCount;
	public int heliDestroyCount;
	public int mode0Rank;
	public int mode1Rank;
	public int mode2Rank;

	public static int winningStreak=0;

	/// <summary>
	/// mission variables
	/// </summary>
	public static int FailCount = 0;

	public int backgunKillcount;
	public int frontgunKillcount;
	public int shockwaveKillcount;
	public int shieldKillcount;
	public int policeCharged;
	public int carCharged;

	/*--------------------------*/

	public List<AI_CarState> listAIPlayer = new List<AI_CarState>();

	void Awake () {

		// Published in Awake, before any Start runs, so other components' Start methods can
		// already reach this race through current.
		current = this;

		// Static UI texts and multiplayer results outlive scene loads, so each race clears them
		// here. PlayerRank starts at 5.
		PauseMenuButton.goalDescr = string.Empty;
		MissionMeter.contentDescr = string.Empty;


		MultiplayerFinish.DamageDealt = 0;
		MultiplayerFinish.PlayerKilled = 0;
		MultiplayerFinish.PlayerRank = 5;

		// Eight slots for tech earned this race, separate from the seven-slot TechUsedIngame
		// below.
		RaceInfo.techEarnedInRace = new int[8];



		playerMet = new List<string>();
		if(autoDetermineMultiplayerMode){

			// With auto detection on, only the pvp rule counts as multiplayer; with it off, the
			// inspector value stands.
			isMultiplayer = CourseMission.list[CourseMission.currentMission].currentGameRule == CourseMission.GameRule.pvp;
		}


		if(isMultiplayer==false){
			isTestingMultiplayer = true;
		}

		TechUsedIngame = new int[7];

		DailyMissionVar = new List<int>();
		// Fifteen daily and forty regular slots, all zero, so index reads up to 14 and 39 find a
		// value.
		for (int i=0; i<15; i++) {
			DailyMissionVar.Add(0);
		}

		MissionVar = new List<int>();
		for (int j=0; j<40; j++) {
			MissionVar.Add(0);
		}


	
	}


	/// <summary>
	/// Called when another player is wrecked. It adds 20 seconds only when a countdown timer
	/// exists, then shows that player's name with WRECKED.
	/// </summary>
	public void PlayPlayerWreck(string playername)
	{
		if(CountdownTimer.instance!=null)
			CountdownTimer.instance.addBonusTime ("PLAYERKILL BONUS",20);

		PlayerWreck.onEnter (playername + " WRECKED");
	}

	/// <summary>
	/// Gives the same 20-second bonus as PlayPlayerWreck, but the banner credits the local player
	/// with the wreck.
	/// </summary>
	public void PlayPlayerKill(string who){


		if(CountdownTimer.instance!=null)
			CountdownTimer.instance.addBonusTime ("PLAYERKILL BONUS",20);

		KillPlayer.onEnter ("YOU WRECKED "+who);
	
	}
	/// <summary>
	/// Moves the world to a new room position for online endless runs. For example, pos 4000 puts
	/// the camera eight units up at z 3986.83, and puts both the checker and the course length at
	/// 6000, one segment ahead. The track manager gets pos truncated to an int, and the player car
	/// goes to InfinityOnlineManager.currentRoomPos rather than to pos.
	/// </summary>
	public void resetWorld(float pos){
		trackManager.resetTrackPos((int)pos);
		this.transform.position = new Vector3(0f,0f,pos);
		MainCam.position = new Vector3(0f,8f,pos-13.16871f);
		checkerMark.position = new Vector3(0f,checkerMark.position.y,pos + infiniteSegmentLength);
	
		RaceInfo.currentCourseLength = pos + infiniteSegmentLength;

		playerCarSingle.transform.position = new Vector3(0f,0f,InfinityOnlineManager.currentRoomPos);

	}




	/// <summary>
	/// Runs after every Awake, so setMission can rely on the resets done there.
	/// </summary>
	void Start () {


      setMission();
	
	}

	/// <summary>
	/// Maps a course index to the weapon, repair and nuke rules. Course 1, and any index without a
	/// case, leaves every field as it was. Only course 4 changes damageMultiplier, setting it to 2.
	/// </summary>
	public void setGameRules(int course){

		switch (course) {
			//test track

			
		case 0://test course
			//gun only for test track
			nukeEffect = 0;
			isRepairShared=false;
			isShootingPlayer = true;
			spawnAmmo = true;
			break;

		case 1:	//practice course
			break;

		case 2://xmas
			nukeEffect = 0;
			isRepairShared=false;
			isShootingPlayer = true;
			spawnAmmo = true;
			break;

		case 3://sos
			nukeEffect = NUKE_GREEN;
			isRepairShared=true;
			isShootingPlayer = false;
			spawnAmmo = true;
			break;
			
			
		case 4://mayhem
			nukeEffect = NUKE_RED;
			isRepairShared=false;
			isShootingPlayer = true;
			spawnAmmo = true;
			damageMultiplier = 2f;
			break;

		}
	}



	/// <summary>
	/// Distance added to the goal each time an endless run reaches it. It is also the first goal
	/// when a mission has no course length.
	/// </summary>
	public const float infiniteSegmentLength = 2000f; 

	// Update is called once per frame
	void Update () {

		// Escape opens the pause menu. Time is frozen only in single player, so a networked race
		// keeps running while the menu is open.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(pauseMenu!=null){
				sfxManager.muteVolume();

				if(!isMultiplayer)
					Time.timeScale = 0f;
				pauseMenu.gameObject.SetActive(true);
				pauseMenu.enterPauseMenu();
			}

		}

		// Goal checks are skipped once the exit coroutine runs, while no player car exists, and
		// while the course length is still 0.
		if(isLoadingTitle)return;
		if(PlayerCar.instance == null)return;



			if(RaceInfo.currentCourseLength == 0)return;
			// The mission rule is told on every frame the car is past the goal. Only endless mode
			// moves the goal ahead.
			if(PlayerCar.instance.transform.position.z > RaceInfo.currentCourseLength){

			missionRule.onDestinationReached();

			//trigger goal reached



						if(isInfinite){
							//mission finished 
							if(RaceInfo.flg_raceFinished){
								Debug.Log("on check point");

							}
					
							
							// The next goal is one segment further on, so 2000 becomes 4000, and
							// the car regains 30% of its maximum HP.
							RaceInfo.currentCourseLength +=infiniteSegmentLength; 

							PlayerCar.state.recoverHealth(PlayerCar.state.maxHP*0.3f);

							// With a countdown running, a segment cleared without damage earns 25
							// no-damage seconds plus 25 clear seconds, and its tag shows 50.
							// Otherwise the car gets 25 seconds and a tag showing 25. The
							// no-damage flag is then set again for the next segment.
							if(countDownTimer.enabled){
								int bonus = 25;
								if(RaceInfo.hasnoDamageBonus == true){
									current.CheckpointTag.onEnter(bonus*2);
									CountdownTimer.instance.addBonusTime("NO DAMAGE BONUS",bonus);
									Debug.Log("onenter tag no damage");
								}
								else{
									current.CheckpointTag.onEnter(bonus);
									Debug.Log("onenter tag");

								}
								CountdownTimer.instance.addBonusTime("CLEAR BONUS",bonus);
								//reset no damage bonus
								RaceInfo.hasnoDamageBonus = true;
							}
					
						}

						

		}
	


	}
	
	void FixedUpdate () {
		




		//stretch goal
		if(RaceInfo.currentCourseLength != mode0Rank){
			if(!isMultiplayer){
				// In single player, once the finish checker falls more than 30 units behind the
				// car, it jumps to the current course length.
				if(checkerMark.position.z < PlayerCar.zPos - 30f){
					checkerMark.position = new Vector3(0f,checkerMark.position.y,RaceInfo.currentCourseLength);
				}
			}
		
		}


	}




	void ShowError(string error)
	{
		Debug.Log(error);
	}

	public void onRaceFinished(string text){
		if(isMultiplayer){

			////send (all players) - your damage to (all players) - their names
			///request your damage from (all players)

			Debug.Log("send and receive damage to other players");
			// Asks the other players for their records. Then, for each name in the local damage
			// record, it sends the damage as an int to the other player with that exact name; a
			// name with no matching player sends nothing.
			PhotonMain.instance.photonView.RPC("requestDamageRecord",PhotonTargets.Others,new object[]{});
			Dictionary<string,float> result = PlayerCar.instance.damageRecord.getRecord(); 
			foreach(KeyValuePair<string,float> entry in result) {


				Debug.Log("on pair "+entry.Key);
				foreach(PhotonPlayer pl in PhotonNetwork.otherPlayers){
				
					if(pl.name.Equals(entry.Key)){
						Debug.Log("sending record to "+pl.name+" damage:"+entry.Value);

						
						PhotonMain.instance.photonView.RPC("recorDamageRecord",pl,new object[]{(int)entry.Value});

					}
				}

			}
			
			
		}

		// Only the first finish shows a banner. WRECKED! and TIME UP! use the wreck banner, and
		// any other text uses the finish banner.
		if(!RaceInfo.flg_raceFinished){
			RaceInfo.flg_raceFinished = true;
			if(text.Equals("WRECKED!") || text.Equals("TIME UP!"))
				WreckTag.onEnter(text);
			else
				FinishTag.onEnter(text);
		}
		
	}




	/// <summary>
	/// Exit coroutine. Only the first call does anything, because isLoadingTitle stays true for the
	/// rest of the scene. It records the distance before updateMissionVar, which ranks by that
	/// distance, and hands the car to autodrive.
	/// </summary>
	public IEnumerator loadScoreBoardInSec(float time, int toScreen){
		//go back
		if(isLoadingTitle==false){
			
			isLoadingTitle = true;
			


			// count fail count
			if(!missionResult)
				FailCount++;


			//sets total distance ran to player car zpos
			RaceInfo.totalDistanceRan = PlayerCar.zPos;

			//auto drive back
			PlayerCar.instance.cam.isAutodriveAngle = true;
			(PlayerCar.instance.cam.transform.GetChild (0)).gameObject.SetActive (false);
			PlayerCar.instance.autodrive.enabled = true;
			
			updateMissionVar();
			
			// The wait comes before cleanUp, so PlayerCar.instance and current remain set while
			// autodrive plays.
			yield return new WaitForSeconds(time);
			NaviInfo.nextScreen = toScreen;
			cleanUp();
			Application.LoadLevel("TitleScreen");
		}
	}

	/// <summary>
	/// Skips the scoreboard and mission updates. It marks the race finished, so later wreck or
	/// finish calls do nothing, then goes straight to the disconnect screen.
	/// </summary>
	public void onMultiplayerDisconnected(){
		//go back
		if(isMultiplayer || photonMain.gameObject.activeSelf){
			RaceInfo.flg_raceFinished = true;
			
			NaviInfo.nextScreen = NaviInfo.UISCREEN_MULTIPLAYER_DISCONNECT;
			cleanUp();
			Application.LoadLevel("TitleScreen");
		}

	}

	/// <summary>
	/// Activates the helicopter only when it is inactive. A call while it is already active leaves
	/// ShootBullet unchanged.
	/// </summary>
	public void turnOnHeli(bool isGunOn){
		if(!heli.gameObject.activeSelf){
			heli.gameObject.SetActive(true);
			heli.enterHeli();
			heli.ShootBullet = isGunOn;


		}
	}

	/// <summary>
	/// Ignored once the race is finished. Survival leaves the car where it is instead of sending it
	/// flying and marking it wrecked, but every rule still receives onPlayerDied.
	/// </summary>
	public void onWrecked(){
		if(!RaceInfo.flg_raceFinished){
			CarInfo.listCars[CarInfo.selectedCar].setCarWorkingState(false);
			
			if(CourseMission.list[CourseMission.currentMission].currentGameRule != CourseMission.GameRule.Survival){
			PlayerCar.instance.sendFlying();

			PlayerCar.instance.setWrecked();
			
			}

			missionRule.onPlayerDied();
		}

	}

	/// <summary>
	/// Forwards the endless-run timeout to the active mission rule.
	/// </summary>
	public void onInfinteRunTimeOut(){
		missionRule.onTimeup();

	}

	/// <summary>
	/// When this client is the last player in the room, it announces itself to all clients as rank
	/// one, finishes the race and opens the multiplayer finish screen after five seconds.
	/// </summary>
	public void checkRoomState(){
		//if the room is all dead, end;
		Room room = PhotonNetwork.room;
		if(room!=null){
			if(room.playerCount == 1){
				PhotonMain.instance.photonView.RPC("inputeRankTop",PhotonTargets.All,new object[]{PhotonNetwork.player.name});
				int result = PhotonMain.instance.getMyRankingAndPrize();
				onRaceFinished("FINISHED!");
				StartCoroutine(loadScoreBoardInSec(5f,NaviInfo.UISCREEN_MULTIPLAYER_FINISH));
			}
		}
	}

	/// <summary>
	/// Order matters here. The cleanup RPC needs PlayerCar.instance before it is set to null, and
	/// current is null from this point on. For the analytics action, a DestroyCar rule with
	/// missionResult true logs mission-success, while Survival, pvp and pve log the mode name
	/// whatever the outcome.
	/// </summary>
	public void cleanUp(){
		if(photonMain.gameObject.activeSelf) {
			Debug.Log("call clean up on photonview");
			if(PlayerCar.instance != null)
				PlayerCar.instance.GetComponent<PhotonView>().RPC("onCleanUp",PhotonTargets.Others,new object[]{});
			
		}
		
		CarGenerator.instance = null;
		CountdownTimer.instance = null;
		
		PlayerCar.instance =null;
		current = null;
		PlayerCar.zPos = 0;
		PlayerCar.xPos = 0;

		//do google ic

		string outcome = missionResult? "success":"fail";
		string result = string.Empty;

		if(currentGameRule == CourseMission.GameRule.Survival){
			result = "Survival";
		}else if(currentGameRule == CourseMission.GameRule.pvp){
			result = "Pvp";
		}else if(currentGameRule == CourseMission.GameRule.pve){
			result = "Pve";
		}else{
			result = "mission-" + outcome;
		}
		
		GA3.LogEvent("ModePlayed",result , CourseMission.list[CourseMission.currentMission].missionName + "-car_" + CarInfo.selectedCar, 1 );

		saveInventory();
	}

		/// <summary>
		/// Sets every tech count below zero back to zero, then saves the inventory.
		/// </summary>
		void saveInventory(){
		
			
			//teh moneyController thingy. recheck every time you leave the gameplayscene to make sure that
			//you dont have negative tech
			//if a tech's count is less than 0, return to 0. 
			for(int i = 0; i < RaceInfo.techInventory.Length; i++){
				
				if(RaceInfo.techInventory[i] < 0){
					RaceInfo.techInventory[i] = 0; 
				}
				
			}
			
			
			SaveDataManager.saveInventory();
		
	}

	/// <summary>
	/// Folds the race tallies into MissionGrid progress and saves it. Some slots add up across
	/// races, some keep the best value seen, and daily slots 2 and 3 are overwritten each race.
	/// </summary>
	void updateMissionVar(){

		Debug.Log ("update mission var called");
		
		if(isMultiplayer){
			// In multiplayer it counts one more online race, adds the opponent kills, and keeps
			// the best nuke-dodge count in two daily slots.
			MissionGrid.list_missionVar[35]++;

			MissionGrid.list_dailymissionVar[0]+=opponentDestroyCount;
			if(MissionGrid.list_dailymissionVar[9] < nukeDodged){
				MissionGrid.list_dailymissionVar[9] = nukeDodged;
			}
			if(MissionGrid.list_dailymissionVar[10] < nukeDodged){
				MissionGrid.list_dailymissionVar[10] = nukeDodged;
			}


			// The streak grows when ranking slot 0 holds this player's name and drops to 0
			// otherwise. Two slots keep the best streak seen.
			if(PhotonMain.ranking[0].Equals(PhotonNetwork.player.name)){
				CarInfo.mulWinningStreak++;
			}else{
				CarInfo.mulWinningStreak = 0;
			}




			if(MissionGrid.list_dailymissionVar[12] <CarInfo.mulWinningStreak){
				MissionGrid.list_dailymissionVar[12] = CarInfo.mulWinningStreak;
			}

			if(MissionGrid.list_missionVar[36] < CarInfo.mulWinningStreak){
				MissionGrid.list_missionVar[36] = CarInfo.mulWinningStreak;
			}
		}
		else {
			//mode ran rank


			int rank=5;
			// The rank comes from the first threshold in row 2 of rankedFinishedTime, checked from
			// column 4 down, that the distance reaches. Column 4 gives rank 0, column 0 gives rank
			// 4, and reaching none gives 5. For example, a distance that meets column 3 but not
			// column 4 gives rank 1 and mode2Rank 1.
			float raceTime = RaceInfo.raceTime;

			/*check rank hard, normal, easy, xmas 5 = cant place rank*/
			//if beat xmas
			if(RaceInfo.totalDistanceRan >= RaceInfo.rankedFinishedTime[2,4]){
				mode2Rank = 2;
				rank = 0;
				
			}	 
			//if beat normal
			else if(RaceInfo.totalDistanceRan >= RaceInfo.rankedFinishedTime[2,3]){
				mode2Rank = 1;
				rank = 1;
			} //if beat easy
			else if(RaceInfo.totalDistanceRan >= RaceInfo.rankedFinishedTime[2,2]){
				rank = 2;
				
			}		
			else if(RaceInfo.totalDistanceRan >= RaceInfo.rankedFinishedTime[2,1]){
				rank = 3;
				
			}
			else if(RaceInfo.totalDistanceRan >= RaceInfo.rankedFinishedTime[2,0]){
				rank = 4;
				
			}	
			else{
				rank = 5;
				
			}

			Mayham.rank = rank;

			Debug.Log ("mayham rank =" + rank);

			// Daily slots 4 to 6 keep the highest mode rank values seen.
			if(MissionGrid.list_dailymissionVar[4] < mode0Rank){
				MissionGrid.list_dailymissionVar[4] = mode0Rank;
			}
			if(MissionGrid.list_dailymissionVar[5] < mode1Rank){
				MissionGrid.list_dailymissionVar[5] = mode1Rank;
			}
			if(MissionGrid.list_dailymissionVar[6] < mode2Rank){
				MissionGrid.list_dailymissionVar[6] = mode2Rank;
			}
		}
		//race complete
		MissionGrid.list_missionVar[0]++;
		// These counters apply in both modes and add up across races.
		MissionGrid.list_dailymissionVar[1]+=carDestroyCount;

		MissionGrid.list_missionVar[5]+=carDestroyCount;
		MissionGrid.list_missionVar[11]+=policeDestroyCount;
		MissionGrid.list_missionVar[38]+=heliDestroyCount;


		//check if comboachieved is 2 and more, so dont need to accumulate in long run
		MissionGrid.list_dailymissionVar[2] =  ((comboAchieved>=1)?1:0);
		// Both combo flags are 0 or 1 and come from this race alone. A comboAchieved of 1 sets
		// only the first flag; 2 or more sets both.
		MissionGrid.list_dailymissionVar[3] =  ((comboAchieved>=2)?1:0);

		//record max speed record
		
		if(MissionGrid.list_dailymissionVar[7] < CarInfo.maxSpeedAchieved*100){
			// Speed is stored times 100 as an int, so 1.237 becomes 123.
			MissionGrid.list_dailymissionVar[7] = (int)(CarInfo.maxSpeedAchieved*100);
		}
		if(MissionGrid.list_missionVar[24] < CarInfo.maxSpeedAchieved*100){
			MissionGrid.list_missionVar[24] = (int)(CarInfo.maxSpeedAchieved*100);
		}
		if(MissionGrid.list_dailymissionVar[8]<CarInfo.maxCarwreckWithOneRocket){
			MissionGrid.list_dailymissionVar[8] = CarInfo.maxCarwreckWithOneRocket;
		}
		
		// Progress is saved first, then the race totals are copied into Mayham's static fields.
		SaveDataManager.saveMissions();
		SaveDataManager.saveCP();
		
		
		Mayham.carDestroyCount = carDestroyCount;
		Mayham.heliDestroyCount = heliDestroyCount;
		Mayham.policeDestroyCount = policeDestroyCount;
		Debug.Log("race complete "+MissionGrid.list_missionVar[0]);
		Debug.Log("car destroy count "+MissionGrid.list_missionVar[5]);
		Debug.Log("car destroy count daily "+MissionGrid.list_dailymissionVar[1]);
		Debug.Log("police destroy count "+MissionGrid.list_missionVar[11]);
		Debug.Log("rheli destroy count "+MissionGrid.list_missionVar[38]);
		Debug.Log("rocket kill "+MissionGrid.list_dailymissionVar[8]);
		
	}

	/// <summary>
	/// On iPhone or Android, losing focus while in a Photon room disconnects. In a multiplayer race
	/// it first counts and saves a ranked loss.
	/// </summary>
	void OnApplicationFocus( bool isFocused ) {

		if(!isFocused && PhotonNetwork.room!=null){
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
				if(isMultiplayer == true){
					//loss
					RaceInfo.rankedLoss++;
					SaveDataManager.saveWinLossRatio();

				}


				PhotonNetwork.Disconnect();
			}

		}


	} 

	/// <summary>
	/// Forwarded only under RocketMastery, where setMission attached ModeRocket, so the cast
	/// matches the component.
	/// </summary>
	public void onRocketExplode(int count){
		if(currentGameRule == CourseMission.GameRule.RocketMastery){

			((ModeRocket)missionRule).onRocketExplosion(count);
		}
	}

	/// <summary>
	/// Forwarded only under ShockwaveMastery, which setMission pairs with ModeShock.
	/// </summary>
	public void onShockwaveDeployed(int policecount, int helicount){

		if(currentGameRule == CourseMission.GameRule.ShockwaveMastery){

			((ModeShock)missionRule).onShockwaveDeployed(policecount,helicount);
		}

	}
	/// <summary>
	/// Forwarded only under SmoothSailing, which setMission pairs with ModeSmoothsail.
	/// </summary>
	public void onSlowDown(){
		
		if(currentGameRule == CourseMission.GameRule.SmoothSailing){
			
			((ModeSmoothsail)missionRule).onSlowdown();
		}
	}



	/// <summary>
	/// Runs once from Start. The rules always come from course 0, with damage reset to 1. A course
	/// length of 0 makes the run endless with a first goal at 2000; otherwise a length of 3000 puts
	/// both the checker and the goal at 3000. The rule checks then attach at most one mode
	/// component and point missionRule at it. A rule with no branch attaches none.
	/// </summary>
	void setMission(){
		

			setGameRules(0);
			damageMultiplier = 1f;

			int currentCourseLength = (int)CourseMission.list[CourseMission.currentMission].courseLength;

			if(currentCourseLength == 0){
				isInfinite = true;
				currentCourseLength = 2000;
				checkerMark.position = new Vector3(0f,checkerMark.position.y,infiniteSegmentLength);
			}else{
				checkerMark.position = new Vector3(0f,checkerMark.position.y,currentCourseLength);
			}



			RaceInfo.currentCourseLength = currentCourseLength;


			ItemManager.placeSingleItemInRange();



			RaceInfo.flg_raceFinished = false;



			// Read from the selected mission. The branches below also show or hide the mission
			// meter for each rule.
			currentGameRule = CourseMission.list[CourseMission.currentMission].currentGameRule;





			Debug.Log(CourseMission.list[CourseMission.currentMission].missionName);
			
			//check mission seter
			if(currentGameRule == CourseMission.GameRule.Tutorial){
				gameObject.AddComponent<ModeTutorial>();
				missionRule = gameObject.GetComponent<ModeTutorial>();
			}
			else if(currentGameRule == CourseMission.GameRule.DestroyCar){
				//add additional info
				gameObject.AddComponent<ModeCarwreck>();
				missionRule = gameObject.GetComponent<ModeCarwreck>();		
			}
			else if(currentGameRule == CourseMission.GameRule.AchieveCombo){
				gameObject.AddComponent<ModeCombo>();
				missionRule =gameObject.GetComponent<ModeCombo>();						
			}
			else if(currentGameRule == CourseMission.GameRule.TimeAttack){

				missionMeter.SetActive(false);
				gameObject.AddComponent<ModeTimeAttack>();
				missionRule =gameObject.GetComponent<ModeTimeAttack>();			
			}
			else if(currentGameRule == CourseMission.GameRule.BackgunMastery){
				gameObject.AddComponent<ModeBackgun>();
				missionRule =gameObject.GetComponent<ModeBackgun>();						
			}
			else if(currentGameRule == CourseMission.GameRule.ChargeAttack){
				//add additional info
				gameObject.AddComponent<ModeCharge>();
				missionRule =gameObject.GetComponent<ModeCharge>();						
			}
			else if(currentGameRule == CourseMission.GameRule.FrontgunMastery){
				gameObject.AddComponent<ModeFrontgun>();
				missionRule =gameObject.GetComponent<ModeFrontgun>();						
			}
			else if(currentGameRule == CourseMission.GameRule.ReachSpeed){
				gameObject.AddComponent<ModeReachspeed>();
				missionRule =gameObject.GetComponent<ModeReachspeed>();			
				
			}
			else if(currentGameRule == CourseMission.GameRule.RocketMastery){
				gameObject.AddComponent<ModeRocket>();
				missionRule =gameObject.GetComponent<ModeRocket>();				
				
			}
			else if(currentGameRule == CourseMission.GameRule.ShieldMastery){
				gameObject.AddComponent<ModeShield>();
				missionRule =gameObject.GetComponent<ModeShield>();				
				
			}
			else if(currentGameRule == CourseMission.GameRule.ShockwaveMastery){

				gameObject.AddComponent<ModeShock>();
				missionRule =gameObject.GetComponent<ModeShock>();				
				
			}
			else if(currentGameRule == CourseMission.GameRule.SmoothSailing){
				missionMeter.SetActive(false);
				gameObject.AddComponent<ModeSmoothsail>();
				missionRule =gameObject.GetComponent<ModeSmoothsail>();				
			}
			else if(currentGameRule == CourseMission.GameRule.Survival){
				missionMeter.SetActive(false);
				gameObject.AddComponent<ModeSurvival>();
				missionRule =gameObject.GetComponent<ModeSurvival>();			
				
			}
			else if(currentGameRule == CourseMission.GameRule.pvp){
				missionMeter.SetActive(false);

				// The invite race (85) plays by ModePvpInvite, which nothing else attaches.
				if(CourseMission.currentMission == 85){
					gameObject.AddComponent<ModePvpInvite>();
					missionRule =gameObject.GetComponent<ModePvpInvite>();
				}else{
				gameObject.AddComponent<ModePvp>();
				missionRule =gameObject.GetComponent<ModePvp>();		
				}
				
			}else if(currentGameRule == CourseMission.GameRule.versusAI){
				missionMeter.SetActive(false);

				gameObject.AddComponent<ModeVersusAI>();
				missionRule =gameObject.GetComponent<ModeVersusAI>();		
				
			}else if(currentGameRule == CourseMission.GameRule.versusAIDeathMatch){


				missionMeter.SetActive(true);
				gameObject.AddComponent<ModeDeathmatch>();
				missionRule =gameObject.GetComponent<ModeDeathmatch>();	
				
			}else if(currentGameRule == CourseMission.GameRule.versusAIElimination){

				missionMeter.SetActive(true);
				gameObject.AddComponent<ModeLastmanStanding>();
				missionRule =gameObject.GetComponent<ModeLastmanStanding>();	
				
			}else if(currentGameRule == CourseMission.GameRule.pve){
				missionMeter.SetActive(false);

				gameObject.AddComponent<ModePve>();
				missionRule =gameObject.GetComponent<ModePve>();	
				
			}else if(currentGameRule == CourseMission.GameRule.mostWanted){
				missionMeter.SetActive(false);
				gameObject.AddComponent<ModeMostwanted>();
				missionRule =gameObject.GetComponent<ModeMostwanted>();	
				
			}else if(currentGameRule == CourseMission.GameRule.testPvp){
				missionMeter.SetActive(false);
				gameObject.AddComponent<ModeTestPVP>();
				missionRule =gameObject.GetComponent<ModeTestPVP>();	
				
			}

	}

	/// <summary>
	/// Appends the state without checking for duplicates.
	/// </summary>
	public void registerAIPlayer(AI_CarState state){

		listAIPlayer.Add(state);
	}
	
}
