/*
 * Manages the Photon connection, lobbies and rooms behind the multiplayer menus. Awake connects if
 * needed, resets the local player's ready, car-spawned and scene-loaded properties, and registers
 * the typed lobbies that joinLobby0-2 and invites index into. Connecting is asynchronous, so
 * onMultiplayerBtn and createRoomInvite set flags that OnJoinedLobby acts on later. OnJoinedRoom
 * picks a free start place and publishes it, and OnLeftRoom uses flg_kicked to tell requested
 * leaves apart from drops.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiplayerPan : Photon.MonoBehaviour
{
	public SinglePlayerPane singleplayer;
	public PanelEnter titleScreen;
	public BetManager betScreen;
	
	//FACEBOOK LOGGING
	private bool mAuthOnStart = true;
    private System.Action<bool> mAuthCallback;
	public FriendGrid friendGrid;
		
	/// <summary>
	/// Static, so it outlives this component and is appended to on each Awake; the first six
	/// entries fix the indices used by joinLobby0-2 and RushChat.lobbyNumber, from 0 "betSma" to 5
	/// "infiniteVersus".
	/// </summary>
	public static List<TypedLobby> lobbies ; 
	
	public static MultiplayerPan instance;
	
	int playerCount = 0;
	
	public SinglePlayerPane playCarSelect;
	public SinglePlayerPane playCarSelect_invite;
	public PlayTweenPlayer playBetSelect;
	public PlayTweenPlayer playUserLogin;
	public PlayTweenPlayer missionGridPlayer;
	
	/// <summary>
	/// Set when the button is pressed before a connection exists, so that OnJoinedLobby can finish
	/// the switch to the bet menu.
	/// </summary>
	bool isMultiplayerBtnClicked;	
	public UILabel chatLog;
	public UILabel listRoomLabel;
	
	/// <summary>
	/// Stays true unless a leave goes through leaveRoomNoKick or disconnectFromRoom; OnLeftRoom
	/// sets it back to true after each leave.
	/// </summary>
	public static bool flg_kicked = true;
	
	/// <summary>
	/// Set by createRoomInvite when it has to connect first; OnJoinedLobby then calls
	/// createRoomInvite again and clears it.
	/// </summary>
	public static bool flgInvited = false;
	
	public PanelEnter uiPlayTitle;
	public UIPlayTween uiPlayLoadingScreen;
	public GameObject uiPlaySinglePlayerFinish;
	public GameObject uiPlayMultiplayerFinish;
	public SinglePlayerPane uiPlaySinglePlayer;
	public SinglePlayerPane uiPlayMultiplayerPlayer;	
	public GarageManager uiPlayGarage;
	
	public GameObject coursePanGo;
	public GameObject inboxGo;
	public GameObject settingsPageGo;
	
	public static void connectToPhoton()
	{	
		// Photon uses the version string passed here to keep clients of different game versions
		// apart.
		PhotonNetwork.ConnectUsingSettings("0.2v");
	}
	
	void Awake()
	{
		if(!PhotonNetwork.connected)
		{
			connectToPhoton();
		}
		
		PhotonNetwork.player.customProperties["isReady"] = false;
		PhotonNetwork.player.customProperties[PhotonMain.KeyIsCarSpawned] = false;
		PhotonNetwork.player.customProperties[PhotonMain.KeyIsSceneLoaded] = false;
		// Editing customProperties only changes the local table; passing it to SetCustomProperties
		// publishes the reset values.
		PhotonNetwork.player.SetCustomProperties(PhotonNetwork.player.customProperties);

		instance = this;
		
		if(lobbies == null)
		{
			lobbies = new List<TypedLobby>();
		}
		
		lobbies.Add(new TypedLobby("betSma",LobbyType.Default));
		lobbies.Add(new TypedLobby("betNrm",LobbyType.Default));
		lobbies.Add(new TypedLobby("betLg",LobbyType.Default));
		
		lobbies.Add(new TypedLobby("infinite",LobbyType.Default));
		lobbies.Add(new TypedLobby("freePvp",LobbyType.Default));
		lobbies.Add(new TypedLobby("infiniteVersus",LobbyType.Default));
	}
	
	void FixedUpdate()
	{
		// Runs only while in a room; outside a room, OnReceivedRoomListUpdate refreshes the label
		// instead.
		if(PhotonNetwork.room!=null && PhotonNetwork.room.playerCount != playerCount)
		{
			getRoomCount();
		}
	}
	
	
	public void onMultiplayerBtn()
	{
		//NOTIFY ANY UI TIPS THAT HAVENT BEEN SHOWN
		if(!TutorialManager.instance.isAllUITipShown())
		{
			TutorialManager.instance.onErrorMessage("PLEASE GO THROUGH ALL INGAME AND UI TUTORIALS BEFORE ATTEMPTING RANKED MATCH.");
			
			return;	
		}
		
		isMultiplayerBtnClicked = true;
		
		// When the player is not ready, the flag is cleared again so that OnJoinedLobby does not
		// open the bet menu later.
		if(!TutorialManager.instance.isReadyForMultiplayer())
		{
			Debug.Log("not ready for multiplayer");
			isMultiplayerBtnClicked = false;
			
			TutorialManager.instance.showMultiplayerTip();						
			
			return;	
		}
		
		// When not connected, it connects and leaves the switch to OnJoinedLobby; when connected,
		// it switches now.
		if(!PhotonNetwork.connected)
		{
			connectToPhoton();
		}
		else
		{
			isMultiplayerBtnClicked = false;
			
			SwitchToMain();			
		}
	}

	/// <summary>
	/// Opens the bet menu before the title screen exits.
	/// </summary>
	public void SwitchToMain() 
	{
		onEnterBetMenu();
		
		titleScreen.onExit();
	}
	
	public void SetAuthOnStart(bool authOnStart)
	{
		mAuthOnStart = authOnStart;
	}
	
	public void onEnterCarSelect()
	{
		CourseMission.currentMission = 45;
		playCarSelect.gameObject.SetActive(true);

		playCarSelect.onSinglePlayerEnter();
		
		NaviInfo.previousUIScreen = NaviInfo.UISCREEN_MULTIPLAYER;
	}
	
	public void onEnterCarSelectInvite()
	{
		playCarSelect_invite.gameObject.SetActive(true);

		playCarSelect_invite.onSinglePlayerEnter();
		
		NaviInfo.previousUIScreen = NaviInfo.UISCREEN_MULTIPLAYER;
	}
	
	public void onExitCarSelect()
	{
		playCarSelect.onSinglePlayerExit();
	}
		
	public void onEnterBetMenu()
	{
		betScreen.gameObject.SetActive(true);
		betScreen.GetComponent<PlayTweenPlayer>().onEnter();		
	}
	
	public void onExitBetMenu()
	{
		betScreen.GetComponent<PlayTweenPlayer>().onExit();;		
		betScreen.gameObject.SetActive(false);
	}
	
	public void onFacebookLoginBtn()
	{			
	}	
	
	public void inviteBtn()
	{
	}
	
	public void createRoom()
	{						
		// A null name lets Photon generate one; the room holds at most 5 players and is created in
		// the current lobby.
		RoomOptions roomOptions = new RoomOptions() {maxPlayers = 5};
		
		PhotonNetwork.CreateRoom(null,roomOptions,PhotonNetwork.lobby);
	}
	
	void OnJoinedLobby()
	{
		Debug.Log("connected to lobby");
		
		if(isMultiplayerBtnClicked) ///request from multiplayer btn click
		{
			isMultiplayerBtnClicked = false;
			
			SwitchToMain();
		}
		
		// An invite that had to wait for the connection now joins or creates its room.
		if(flgInvited) //request from invite
		{
			createRoomInvite();
			flgInvited = false;
		}
		
	}		
	
	void OnJoinedRoom()
    {
		Debug.Log("onjoinedRoom");
		
		// The lowest start place that no other player in the room holds (one who left frees his).
		PhotonMain.mPlayerId = 0;
		// E.g. if others hold 0 and 2, then 0 is taken and 1 is free, so mPlayerId is 1; a missing
		// playerId never matches, because int.Equals with a non-int returns false.
		while(System.Array.Exists(PhotonNetwork.otherPlayers, p => PhotonMain.mPlayerId.Equals(p.customProperties["playerId"])))
			PhotonMain.mPlayerId++;
		Debug.Log("mplayerid " + PhotonMain.mPlayerId);
		
		listRoomLabel.text = "Room: " + PhotonNetwork.room.name + "\n     Player: " + PhotonNetwork.room.playerCount + "/" + PhotonNetwork.room.maxPlayers;
		
		chatLog.text = string.Empty;
		
		PhotonNetwork.player.customProperties["isReady"] = false;
		// Publishing playerId lets players who join later skip this place in the same loop.
		PhotonNetwork.player.customProperties["playerId"] = PhotonMain.mPlayerId;
		PhotonNetwork.player.customProperties[PhotonMain.KeyIsCarSpawned] = false;
		PhotonNetwork.player.customProperties[PhotonMain.KeyIsSceneLoaded] = false;
		PhotonNetwork.player.SetCustomProperties(PhotonNetwork.player.customProperties);	
	}
	
	void OnLeftRoom()
	{
		Debug.Log("onLeftRoom");
		
		// An unrequested leave closes every panel, opens single player and shows an error.
		if(flg_kicked)
		{
			closeAllPanel();	
			singleplayer.onSinglePlayerEnter();
			
			TutorialManager.instance.onErrorMessage("YOU GOT DISCONNECTED FROM ROOM");
		}
		
		// Reset so the next leave counts as a kick unless a no-kick method is used again.
		flg_kicked = true;
	}
	
	void OnReceivedRoomListUpdate()
    {
		//always show the room for current multiplayer
		getRoomCount();
	}
	
	void OnFailedToConnectToPhoton(DisconnectCause cause)
	{	
		TutorialManager.instance.showMultiplayerNoConnect();
	}
	
	void OnPhotonRandomJoinFailed()
    {
       Debug.Log("Can't join random room!");
        // When no room is available to join at random, a new one is created instead.
        createRoom();
    }
	
	public void getRoomCount()
	{
		if(PhotonNetwork.room != null)
		{
			listRoomLabel.text = "Room: " + PhotonNetwork.room.name + "\n     Player: " + PhotonNetwork.room.playerCount + "/" + PhotonNetwork.room.maxPlayers;	
		}
		else
		{
			int roomCount = PhotonNetwork.GetRoomList().Length;
			Debug.Log(roomCount + "rooms in the lobby");
			
			listRoomLabel.text = PhotonNetwork.lobby.Name  + "\n";
			foreach(RoomInfo room in PhotonNetwork.GetRoomList())
			{
				string roomName =room.name;
				// Room names are cut to 8 characters; e.g. "abcdefghij" shows as "abcdefgh".
				if(roomName.Length > 8)
				{
					roomName = roomName.Substring(0,8);
				}
				
				listRoomLabel.text += "Room: " + roomName + "     Player: " + room.playerCount + "/" + room.maxPlayers + "\n";	
			}	
		}	
	}
	
	public void createRoomInvite()
	{
		Debug.Log("crete rroom invite");
		
		if(!PhotonNetwork.connected)
		{
			connectToPhoton();
			
			// Set after starting the connection so that OnJoinedLobby calls this method again once
			// the lobby is joined.
			flgInvited = true;
		}
		else
		{
			Debug.Log("joinRoom " + RushChat.roomName + " lobby " + RushChat.lobbyNumber);
			
			RoomOptions roomOptions = new RoomOptions() 
			{
				maxPlayers = 5, isOpen = true, isVisible=false
			};
			
			// The room is hidden from lobby lists and can only be joined by RushChat.roomName; the
			// first player creates it and later players join it.
			PhotonNetwork.JoinOrCreateRoom(RushChat.roomName,roomOptions,lobbies[RushChat.lobbyNumber]);		
		}
	}
	
	public void joinLobby0()
	{
		PhotonNetwork.JoinLobby(lobbies[0]);			
	}
	
	public void joinLobby1()
	{
		PhotonNetwork.JoinLobby(lobbies[1]);	
	}
	
	public void joinLobby2()
	{
		PhotonNetwork.JoinLobby(lobbies[2]);	
	}
	
	public void leaveLobby()
	{
		PhotonNetwork.LeaveLobby();	
	}
	
	public void leaveRoom()
	{
		PhotonNetwork.LeaveRoom();
	}
	
	public void leaveRoomNoKick()
	{
		// Cleared before leaving so that OnLeftRoom skips its disconnect handling.
		flg_kicked = false;	
		PhotonNetwork.LeaveRoom();
	}
	
	public void joinRandomRoom()
	{
		PhotonNetwork.JoinRandomRoom();
	}
	
	public void closeRoom()
	{
		if(PhotonNetwork.room != null)
		{
			// A closed room remains but accepts no new players.
			PhotonNetwork.room.open = false;	
		}
	}
		
	/// <summary>
	/// Hides every menu panel without follow-up transitions, so the caller can then open a single
	/// screen.
	/// </summary>
	public void closeAllPanel()
	{
		//multiplayer
		coursePanGo.SetActive(false);
		inboxGo.SetActive(false);
		
		//single
		settingsPageGo.SetActive(false);
		
		missionGridPlayer.onExit();		
			
		uiPlayTitle.onExit();		
		uiPlayLoadingScreen.gameObject.SetActive(false);
			
		uiPlaySinglePlayer.onSinglePlayerExit();
		uiPlayMultiplayerPlayer.onSinglePlayerExit();
		
		uiPlayMultiplayerFinish.SetActive(false);
		uiPlaySinglePlayerFinish.SetActive(false);		
		
		uiPlayGarage.onExit_NoFollowup();	
		
		playUserLogin.gameObject.SetActive(false);
		playBetSelect.gameObject.SetActive(false);
		
		playCarSelect.gameObject.SetActive(false);
		playCarSelect_invite.gameObject.SetActive(false);
		
		friendGrid.onExit();
	}
	
	public void onAcceptRequest()
	{
		// Panels close first, then the invite car select opens, then the room is joined or
		// created, connecting first if needed.
		closeAllPanel();
		onEnterCarSelectInvite();				
		createRoomInvite();
	}
	
	public void disconnectFromRoom()
	{
		// Outside a room the flag is left alone, since no OnLeftRoom call would reset it.
		if(PhotonNetwork.inRoom)
		{
			flg_kicked = false;
			PhotonNetwork.LeaveRoom();
		}
	}
}
