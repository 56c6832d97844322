/*
 * Drives a race scene's Photon session. Start marks this player's scene as loaded, then connects
 * or joins a random room, creating a five-slot room when none is free. FixedUpdate polls every
 * player's custom properties, calls startGame once all scenes are loaded, and starts the countdown
 * once all cars are spawned; rooms that are not multiplayer skip that wait. startGame spawns the
 * local car with packed instantiate data and, on the master client, AI cars for the empty slots.
 * RPCs fill the static ranking list and relay wreck and damage events, and getMyRankingAndPrize
 * turns the final slot into a prize.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhotonMain : Photon.MonoBehaviour {
	/// <summary>
	/// Custom-property keys counted in FixedUpdate; each holds a bool that a client sets once its
	/// car has spawned or its scene has loaded.
	/// </summary>
	public static string KeyIsCarSpawned   = "isCarSpawned"; 
	public static string KeyIsSceneLoaded   = "isSceneLoaded"; 
	public bool generateAI;
	public NucBomb nucBomb;
	public bool isGenerateNPC;
	public bool isObserver = false;
	public bool generatePlayer=true;
	/// <summary>
	/// Spawn slots indexed by player id; AI cars take them from the end, index 4 downward.
	/// </summary>
	static public Vector3[] list_startPos = new Vector3[] {new Vector3(0,0,0), new Vector3(-3,0,0),new Vector3(3,0,0),new Vector3(-6,0,0),new Vector3(6,0,0) } ;
	public static int mPlayerId;
	public bool isReady = false;
	public static PhotonMain instance;
	public static List<string> ranking;
	private bool  isSceneReady =false;
	/// <summary>
	/// Ranking is static, so it is rebuilt for each scene: one empty slot per racer in mission 85,
	/// otherwise five. An empty string marks a free slot for the rank RPCs.
	/// </summary>
	void Awake(){
		if(ranking!=null){
			ranking.Clear();
		}
		ranking=new List<string>();
			if(CourseMission.currentMission==85){
				for(int i=0;i<RaceInfo.totalPlayer;i++){
					ranking.Add(string.Empty);
				}
			}else{

				for(int i=0;i<5;i++){
					ranking.Add(string.Empty);
				}

			}

		instance = this;
	}
	void Start () {
		Debug.Log("photonmain Start");
		// Writes the flag into the local table, then pushes the whole table so other clients see
		// it in their FixedUpdate count.
		PhotonNetwork.player.customProperties[KeyIsSceneLoaded] = true;
		PhotonNetwork.player.SetCustomProperties (PhotonNetwork.player.customProperties);
		if(!PhotonNetwork.inRoom){
			if (!PhotonNetwork.connected) {
				Debug.Log ("connect to photon server");
				// After connecting, OnJoinedLobby joins a random room, and if that fails
				// OnPhotonRandomJoinFailed creates one.
				PhotonNetwork.ConnectUsingSettings ("0.1v");
			} else {
				PhotonNetwork.JoinRandomRoom ();	

			}
		}
	}

	
	void FixedUpdate () {
		if(StageMaster.current.currentGameRule == CourseMission.GameRule.testPvp)
			return;
		if(!isReady &&StageMaster.current.isMultiplayer){
			int readyCount = 0;
			int sceneReadyCount = 0;
			
			foreach(PhotonPlayer player in PhotonNetwork.playerList){
				if (player.customProperties.ContainsKey(KeyIsCarSpawned) && (bool)player.customProperties [KeyIsCarSpawned])
					readyCount++;
				if(player.customProperties.ContainsKey(KeyIsSceneLoaded)&& (bool)player.customProperties[KeyIsSceneLoaded])
					sceneReadyCount++;
			
			}
			// Spawns the local car once, when every player reports a loaded scene and at least two
			// are in the room; for example, two players with one flag set gives 1 < 2, so it
			// waits.
			if(!isSceneReady && sceneReadyCount >=PhotonNetwork.playerList.Length && PhotonNetwork.inRoom&&PhotonNetwork.playerList.Length>=2){
					isSceneReady=true;
					startGame();
			
			}
			// Once every car has spawned the race begins, and isReady then stops this branch from
			// running again.
			if(readyCount >= PhotonNetwork.playerList.Length) 
			{
				Countdown.instance.startCountdown();
				isReady = true;
				CarGenerator.instance.generate = isGenerateNPC;
			}
			string debug = "photon readyCount: " + readyCount + "\n";
			debug+="sceneReadyCount: "+sceneReadyCount+"\n";
			TestGuiLabel.setText(debug);
		}else if(!isSceneReady && !StageMaster.current.isMultiplayer && PhotonNetwork.inRoom){
			isSceneReady=true;
			startGame();
			Countdown.instance.startCountdown();
			isReady = true;
			CarGenerator.instance.generate = isGenerateNPC;
		}
	}
	void startGame(){
		if(!generatePlayer)return;
		//create charactor;
		Debug.Log("start game");
		Vector3 pos = list_startPos[mPlayerId];
		// Packs the car index, a starting HP of 100, the three tech levels and the stat powers,
		// plus converted accel, top speed and techPower*0.2+7 (techPower 10 gives 9), for the
		// spawned object to read.
		CarStats carStat = CarInfo.listCars[CarInfo.selectedCar];
		// Get Infos
		int[] data = {CarInfo.selectedCar,100, // car + curHP
			RaceInfo.tech[0],RaceInfo.tech[1],RaceInfo.tech[2], // nuc accel decel
			carStat.techPower,carStat.stunPower}; //techPower, Stunpower
		float[] usingStat = {carStat.getConvertedAccel(),carStat.getConvertedTopSpeed(),carStat.techPower * 0.2f + 7};
		object[] myInstantiateData = {data,pos,PhotonNetwork.player.name,usingStat};
		GameObject player;
		if(StageMaster.current.isMultiplayer){
			 player = PhotonNetwork.Instantiate("_Player", pos, Quaternion.identity, 0,myInstantiateData);
		}else{
			// Shifts the spawn along z by the room position; the instantiate data still holds the
			// unshifted pos, because the Vector3 was boxed into it before this assignment.
			player = PhotonNetwork.Instantiate("_Player", pos=pos+new Vector3(0,0,InfinityOnlineManager.currentRoomPos), Quaternion.identity, 0,myInstantiateData);
		}
		if(generateAI&&PhotonNetwork.player.isMasterClient){
			int minCarRange =0;
			int maxCarRange =4;
			int carclassindex = CarInfo.selectedCar;
			// Random.Range with ints excludes the max, so AI cars come from the player's class of
			// four: index 5 gives 4 to 7, and indices 12 and up give 9 to 13.
			if(carclassindex<4)
			{
				minCarRange =0;
				maxCarRange = 4;
			}else if(carclassindex<8)
			{
				minCarRange =4;
				maxCarRange = 8;
			}else if(carclassindex<12)
			{
				minCarRange =8;
				maxCarRange = 12;
			}else{
				minCarRange =9;
				maxCarRange =14;
			}
			// Fills the remaining slots out of five; with 2 players, i runs from 0 to 2 and AI
			// cars spawn at slots 4, 3 and 2.
			for(int i=0; i<5 - PhotonNetwork.playerList.Length;i++){
				Vector3 aiinitPos = list_startPos[4-i];
				Debug.Log("aiinitPos ="+aiinitPos);
				int selectedCarAI = UnityEngine.Random.Range(minCarRange,maxCarRange);
				
				AI_StatObject statAI = new AI_StatObject(selectedCarAI, new int[]{6,0,1}, new int[]{4,4,8}, 1f,1f,1f);
				float[] usingStatAI = {CarStats.ConvertAccel(statAI.accel),CarStats.ConvertSpeed(statAI.topspeed),(statAI.techPower)*0.2f + 7};
				int[] dataAI = {selectedCarAI,100, // car + curHP
					0,1,RaceInfo.tech[2], // nuc accel decel
					statAI.techPower,statAI.stunPower}; 
				object[] myInstantiateDataAI = {dataAI,aiinitPos,RushUtil.getRandomName(),usingStatAI};
				GameObject ai = PhotonNetwork.Instantiate("AIPlayer_photon",aiinitPos, Quaternion.identity, 0,myInstantiateDataAI);
				ai.GetComponent<AI_Player>().myStat = statAI;
				ai.GetComponent<AI_Player>().enabled = true;
			}
		}		
	}
	//callback when user have connected to photon server
	private void OnJoinedLobby(){
		Debug.Log("onjoin lobby");
		PhotonNetwork.JoinRandomRoom ();
		
	}

	void OnPhotonRandomJoinFailed()
	{
		Debug.Log("Can't join random room!");
		// Creates an open, visible room for five racers and resets the room position to 0.
		RoomOptions option = new RoomOptions();
		option.isOpen = true;
		option.isVisible = true;
		option.maxPlayers =5;
		PhotonNetwork.CreateRoom("",option, null);
		InfinityOnlineManager.currentRoomPos = 0;
		Debug.Log("create room with roompos at 0");
	}

	void OnDisconnectedFromPhoton ()
	{
		Debug.Log("disconnected from photon");
		StageMaster.current.onMultiplayerDisconnected();
	}
	void OnJoinedRoom(){

		// Only the testPvp rule spawns here, always at slot 0; FixedUpdate returns early for that
		// rule, so this is its only start path.
		if(StageMaster.current.currentGameRule == CourseMission.GameRule.testPvp){
			Debug.Log("onjoin room");
			mPlayerId = 0;
			if(!isReady){
				isReady = true;
				startGame();
			}
			Countdown.instance.startCountdown();
			isReady = true;
			CarGenerator.instance.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Writes the name into the first free slot from the front; if every slot is taken, the name is
	/// dropped.
	/// </summary>
	[PunRPC]
	public void inputeRankTop(string name,PhotonMessageInfo info){
		Debug.Log ("input top"+info.sender.name);
		for(int i=0;i<ranking.Count;i++){
			if(ranking[i].Equals(string.Empty)){
				ranking[i]= name;
				return;
			}
		}
	}
	/// <summary>
	/// Same as inputeRankTop but fills from the back, so names sent here take the worst free rank
	/// first.
	/// </summary>
	[PunRPC]
	public void inputeRankBottom(string name,PhotonMessageInfo info){
		Debug.Log("inpute bottom"+info.sender.name);
		for(int i=ranking.Count-1;i>=0;i--){
			if(ranking[i].Equals(string.Empty)){
				ranking[i] = name;
				return;
			}
		}
	}
	
	[PunRPC]
	public void activateNuc(){
		nucBomb.onBombTriggered(false);
	}
	/// <summary>
	/// byWho names the wrecker. If it is this client, a kill is counted and announced with the
	/// sender as victim; otherwise only the sender's wreck is shown.
	/// </summary>
	[PunRPC]
	public void broadcastWreck(string byWho,PhotonMessageInfo info){
		Debug.Log("calling wreck");
		if(byWho.Equals(PhotonNetwork.player.name)){
			MultiplayerFinish.PlayerKilled++;
			StageMaster.current.PlayPlayerKill(info.sender.name);
		}else{
			StageMaster.current.PlayPlayerWreck(info.sender.name);
		}
		
	}
	/// <summary>
	/// Adds damage that another client reported for this player to the finish totals.
	/// </summary>
	[PunRPC]
	public void recorDamageRecord(int damage,PhotonMessageInfo info){
		Debug.Log("record Damage record by "+info.sender.name);
		MultiplayerFinish.DamageDealt+=damage;
	}
	/// <summary>
	/// Looks up the value this client's car recorded under the requester's name, 0 if none, and
	/// sends it back truncated to int only to that player via recorDamageRecord.
	/// </summary>
	[PunRPC]
	public void requestDamageRecord(PhotonMessageInfo info){
		Debug.Log("sending record by request "+info.sender.name);
		float damageVar=0;
		if(PlayerCar.instance.damageRecord.getRecord().ContainsKey(info.sender.name))
		damageVar =PlayerCar.instance.damageRecord.getRecord()[info.sender.name];
		foreach(PhotonPlayer player in PhotonNetwork.otherPlayers){
			if(player.name.Equals(info.sender.name)){
				Debug.Log("found player in other player");
				photonView.RPC("recorDamageRecord",player,(int)damageVar);
			}
		}
	}
	/// <summary>
	/// Returns the index of the local name in ranking (the last match if repeated, or -1 if absent)
	/// after setting the prize for that rank.
	/// </summary>
	public int getMyRankingAndPrize(){
		int result=-1;
		for(int i=0;i<ranking.Count;i++){
			if(ranking[i].Equals(PhotonNetwork.player.name)){
				result =i;
			}
		}
		getPrizeAmount(result);
		
		MultiplayerFinish.PlayerRank = result;
		return result;
	}
	public static void getPrizeAmount(int rank){
		// Regular races pay by rank alone; ranks outside 0 to 4, such as -1, leave CPWON as it
		// was.
		if(CourseMission.currentMission!=85)
		{
			Debug.Log("getprizeAmount "+rank+"**********************");
			switch(rank)
			{
			case 0:
				RaceInfo.CPWON = 40000;
				break;
			case 1:
				RaceInfo.CPWON = 25000;
				break;
			case 2:
				RaceInfo.CPWON =10000;
				break;
			case 3:
				RaceInfo.CPWON =5000;
				break;
			case 4:
				RaceInfo.CPWON =0;
				break;
			}
		}
		else{
			Debug.Log("getprizeAmount invite"+rank+"**********************");
			// In mission 85 the payout depends on racer count and rank, paid in diamonds when a
			// diamond bet exists. A paying case sets only one field, while losing ranks zero both;
			// for example, 4 racers, rank 1 and no diamond bet gives CPWON 20000.
			bool betIsDiamond = RaceInfo.betDiamond>0;
			
			switch(RaceInfo.totalPlayer)
			{
			case 2:
				if(rank==0){
					if(betIsDiamond)
						RaceInfo.DIAMONDWON = 6;
					else
						RaceInfo.CPWON = 35000;
					
				}else{
					RaceInfo.CPWON = 0;
					RaceInfo.DIAMONDWON =0;
				}
				break;
			case 3:
				switch(rank){
				case 0:
					if(betIsDiamond)
						RaceInfo.DIAMONDWON = 7;
					else
						RaceInfo.CPWON = 45000;
					break;
				case 1:
					if(betIsDiamond)
						RaceInfo.DIAMONDWON = 2;
					else
						RaceInfo.CPWON = 15000;
					break;
				default:
					RaceInfo.CPWON = 0;
					RaceInfo.DIAMONDWON =0;
					break;
				}
				break;
			case 4:
				switch(rank){
				case 0:
					if(betIsDiamond)
						RaceInfo.DIAMONDWON = 8;
					else
						RaceInfo.CPWON = 55000;
					break;
				case 1:
					if(betIsDiamond)
						RaceInfo.DIAMONDWON = 3;
					else
						RaceInfo.CPWON = 20000;
					break;
				case 2:
					if(betIsDiamond)
						RaceInfo.DIAMONDWON = 1;
					else
						RaceInfo.CPWON = 5000;
					break;
				default:
					RaceInfo.CPWON = 0;
					RaceInfo.DIAMONDWON =0;
					break;
				}
				break;
			case 5:
				switch(rank){
				case 0:
					if(betIsDiamond)
						RaceInfo.DIAMONDWON = 9;
					else
						RaceInfo.CPWON = 65000;
					break;
				case 1:
					if(betIsDiamond)
						RaceInfo.DIAMONDWON = 4;
					else
						RaceInfo.CPWON = 25000;
					break;
				case 2:
					if(betIsDiamond)
						RaceInfo.DIAMONDWON = 2;
					else
						RaceInfo.CPWON = 12500;
					break;
				case 3:
					if(betIsDiamond)
						RaceInfo.DIAMONDWON = 1;
					else
						RaceInfo.CPWON = 6750;
					break;
				default:
					RaceInfo.CPWON = 0;
					RaceInfo.DIAMONDWON =0;
					break;
				}
				break;
			}
		}
	}
}
