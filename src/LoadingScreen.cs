/*
 * Drives the loading overlay, which leads either straight into the InfiniteRun scene for a single
 * player or first into a Photon room for multiplayer. The entry points LoadSinglePlayer,
 * LoadFreePvp and LoaMultiPlayer set the flags and loadingState. FixedUpdate then animates the
 * overlay and, while multiplayer is waiting, decides when the room closes and the level loads.
 * Every route ends in LoadLevelAsync, and isLoadingLevel keeps it from starting twice.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
	private const int StateJoiningRoom = 0;
	private const int StateLoadingScene = 1;
	/// <summary>
	/// Starts at -1, which matches neither state, so FixedUpdate changes no label text until a load
	/// method picks a state.
	/// </summary>
	private int loadingState = -1;

	public CourseSelectHelper courseSelector;
	public MultiplayerPan multiplayer;
	public RushChat rushChat;
	public Transform rotator;
	public UILabel label;
	private string[] loadingText = new string[]{ "LOADING", "LOADING.", "LOADING..", "LOADING..." };
	private float dTime;
	private float waitTime;
	private int dTimeLoopCount;
	private bool isLoadingSinglePlayer;
	private bool isLoadingMultiPlayer;
	private int localPlayerCount = 1;
	public GameObject backBtn;
	private bool isLoadingLevel;
	public LoadingTip loadingTip;

	AsyncOperation sceneLoadingOperation = null;

	void FixedUpdate ()
	{
		// Time.deltaTime is accumulated so the spinner and label change once per 0.1 s, whatever
		// the step rate.
		dTime += Time.deltaTime;
		if (dTime >= 0.1f) {
			dTime = 0;
			rotator.Rotate (new Vector3 (0, 0, 30));
			if (loadingState == StateJoiningRoom) {
				if (PhotonNetwork.room != null) {
					// Shows how many players are in the room out of 5.
					label.text = "JOINING ROOM: " + PhotonNetwork.playerList.Length + "/5";
				}
			} else if (loadingState == StateLoadingScene) {
				// The dots advance every 6 ticks, about 0.6 s, cycling LOADING to LOADING... and
				// back. Any text outside the list, such as a room count, restarts the cycle at the
				// first entry.
				dTimeLoopCount++;
				if (dTimeLoopCount >= 6) {
					dTimeLoopCount = 0;
					if (label.text.Equals (loadingText [0])) {
						label.text = loadingText [1];
					} else if (label.text.Equals (loadingText [1])) {
						label.text = loadingText [2];
					} else if (label.text.Equals (loadingText [2])) {
						label.text = loadingText [3];
					} else {
						label.text = loadingText [0];
					}
				}
			}

		}

		// Once a scene load has begun, the room checks below stop so that no second LoadLevelAsync
		// is started.
		if (isLoadingLevel) {
			return;
		}
		if (isLoadingMultiPlayer) {
			waitTime += Time.deltaTime;
			Room room = PhotonNetwork.room;
			if (room != null) {
				// A room someone else has already closed is taken as the start signal.
				if (!room.open) {
					isLoadingLevel = true;
                    loadingState = StateLoadingScene;
					StartCoroutine (LoadLevelAsync ("InfiniteRun"));
				} else {
					// A full room is closed here so nobody else joins, then the race loads.
					if (room.playerCount >= room.maxPlayers) {
						room.open = false;
						isLoadingLevel = true;
                        loadingState = StateLoadingScene;
						StartCoroutine (LoadLevelAsync ("InfiniteRun"));
					} else {
						// At 20 s of waiting, if the count changed since the last check, it is
						// recorded and waitTime drops to 10. Another 10 s must then pass with the
						// count unchanged. localPlayerCount starts at 1, so a second player
						// arriving costs one extra wait.
						if (waitTime >= 20) {
							//wait 20s and you still alone leave
							if (localPlayerCount != room.playerCount) {
								localPlayerCount = room.playerCount;
								waitTime = 10;
							} else {
								// With a stable count of 2 or more, the race starts with whoever
								// is present.
								if (room.playerCount >= 2) {
									room.open = false;
									isLoadingLevel = true;
                                    loadingState = StateLoadingScene;
									StartCoroutine (LoadLevelAsync ("InfiniteRun"));
								} else {
									// A lone player leaves the room and the level still loads,
									// with CourseMission.currentMission set to 61.
									MultiplayerPan.flg_kicked = false;
									PhotonNetwork.LeaveRoom ();
									
									CourseMission.currentMission = 61;
									
									isLoadingLevel = true;
                                    loadingState = StateLoadingScene;
                                    
									StartCoroutine (LoadLevelAsync ("InfiniteRun"));

								}
							}

						}
						
					}
				}
			}
		}
	}

	public void LoadSinglePlayer ()
	{
		// Guards against repeated calls while a single-player load is under way.
		if (isLoadingSinglePlayer) {
			return;
		}
		isLoadingSinglePlayer = true;
		Debug.Log ("call load single player!!!!!!!!!!!!!!!!!!!!!");
		
		label.text = "LOADING...";
		this.gameObject.SetActive (true);
		GetComponent<UIPlayTween> ().playDirection = AnimationOrTween.Direction.Forward;
		GetComponent<UIPlayTween> ().Play (true);
		loadingTip.displayTip ();
		backBtn.SetActive (false);
		takeItemFromInventory (RaceInfo.techCarriable);
		StartCoroutine (LoadLevelAsync ("InfiniteRun"));
		// Setting StateLoadingScene makes FixedUpdate cycle the dots, starting from the LOADING...
		// text set above.
		loadingState = StateLoadingScene;
	}


	public void LoadFreePvp ()
	{
		this.gameObject.SetActive (true);
		StartCoroutine (prepareFreePvp ());
	}

	/// <summary>
	/// The lobby is joined once the connection has been made; a failed one ends here with its message.
	/// </summary>
	IEnumerator prepareFreePvp ()
	{
		// Index 4 of MultiplayerPan.lobbies is the lobby used throughout for free PvP.
		Debug.Log ("try to join lobby" + MultiplayerPan.lobbies [4].Name);
		if (!PhotonNetwork.connected) {
			yield return PhotonNetwork.ConnectUsingSettings ("0.1v");
			// Waits frame by frame until the connection attempt ends, then checks whether it
			// worked.
			while (PhotonNetwork.connecting) {
				yield return null;
			}
			if (!PhotonNetwork.connected) {
				TutorialManager.instance.onErrorMessage ("unable to connect to server, please try again later.");
				yield break;
			}
		}

		yield return PhotonNetwork.JoinLobby (MultiplayerPan.lobbies [4]);
		
		// Success is judged by comparing the current lobby's name with the target's. Bets are
		// zeroed because free PvP carries no stake.
		if (PhotonNetwork.lobby.Name.Equals (MultiplayerPan.lobbies [4].Name)) {
			Debug.Log ("join success, " + PhotonNetwork.lobby.Name);
			RaceInfo.betAmount = 0;
			RaceInfo.betDiamond = 0;
			LoaMultiPlayer ();
		} else {
			Debug.Log ("unable to join lobby");
			TutorialManager.instance.onErrorMessage ("unable to join lobby, please try again later.");
		}
	}

	public void LoaMultiPlayer ()
	{
		this.gameObject.SetActive (true);
		GetComponent<UIPlayTween> ().playDirection = AnimationOrTween.Direction.Forward;
		GetComponent<UIPlayTween> ().Play (true);
		loadingTip.displayTip ();


		// Resets the timers and flags so a new wait starts clean even after an earlier back-out.
		dTime = 0;
		waitTime = 0;
		isLoadingLevel = false;
		backBtn.SetActive (true);
		isLoadingSinglePlayer = false;
		isLoadingMultiPlayer = true;

		takeItemFromInventory (RaceInfo.techCarriable_Multiplayer);
		RaceInfo.isSinglePlayer = false;
		// JoinRandomRoom is only called when not already in a room.
		if (!PhotonNetwork.inRoom) {
			PhotonNetwork.JoinRandomRoom ();
		}

		loadingState = StateJoiningRoom;
	}
	
	private IEnumerator LoadLevelAsync (string name)
	{
		// Saves and clears state before the scene switch. In multiplayer the player count is also
		// captured and CP saved.
		SaveDataManager.saveInt ("KEY_LASTCARSELECTED", CarInfo.selectedCar);
		cleanUp ();
        if (isLoadingMultiPlayer)
        {
            RaceInfo.totalPlayer = PhotonNetwork.playerList.Length;
            SaveDataManager.saveCP();
        }
		// Waits 0.4 s before the async scene load begins.
		yield return new WaitForSeconds (0.4f);
		sceneLoadingOperation = Application.LoadLevelAsync (name);
		sceneLoadingOperation.allowSceneActivation = true;

	}

	/*takeItemFromInventory
	 * 
	 * @param carryLimit the array of number carry limit for each type.
	 */

	public void takeItemFromInventory (int[] carryLimit)
	{
		//take from inventory a number of item and make available for this race;

		//carry slot 1 for speedCore
		int inventoryItemCount = RaceInfo.techInventory [RaceInfo.tech [0]];
		// Each slot carries the smaller of the inventory count and the limit. For example, an
		// inventory of 5 with a limit of 3 gives 3.
		int current_carryLimit = carryLimit [RaceInfo.tech [0]];



		// Car 9 raises the limit of the first two slots by 2, so a limit of 3 becomes 5.
		if (CarInfo.selectedCar == 9) {
			current_carryLimit += 2;
		}

		if (inventoryItemCount >= current_carryLimit) {
			RaceInfo.techCountInRace [RaceInfo.tech [0]] = current_carryLimit;
		} else {
			RaceInfo.techCountInRace [RaceInfo.tech [0]] = inventoryItemCount;
		}
		Debug.Log ("carry0" + RaceInfo.techCountInRace [RaceInfo.tech [0]]);
		//carry slot 2 for any assaultTech
		inventoryItemCount = RaceInfo.techInventory [RaceInfo.tech [1]];
		current_carryLimit = carryLimit [RaceInfo.tech [1]];

		if (CarInfo.selectedCar == 9) {
			current_carryLimit += 2;
		}

		if (inventoryItemCount >= current_carryLimit) {
			RaceInfo.techCountInRace [RaceInfo.tech [1]] = current_carryLimit;
		} else {
			RaceInfo.techCountInRace [RaceInfo.tech [1]] = inventoryItemCount;
		}
		// Car 12 alone gets a third tech slot, filled from RaceInfo.tech[2] with no bonus.
		if (CarInfo.selectedCar == 12) {
			//new "Garuda"
			//carry assaultTech
			inventoryItemCount = RaceInfo.techInventory [RaceInfo.tech [2]];
			current_carryLimit = carryLimit [RaceInfo.tech [2]];
			
			if (inventoryItemCount >= current_carryLimit) {
				RaceInfo.techCountInRace [RaceInfo.tech [2]] = current_carryLimit;
			} else {
				RaceInfo.techCountInRace [RaceInfo.tech [2]] = inventoryItemCount;
			}
		}
		Debug.Log ("carry1" + RaceInfo.techCountInRace [RaceInfo.tech [1]]);

		//carry slot 3 for health
		inventoryItemCount = RaceInfo.techInventory [RaceInfo.KEY_REPAIR];
		// The repair slot uses its fixed key rather than RaceInfo.tech, and it has no car bonus.
		current_carryLimit = carryLimit [RaceInfo.KEY_REPAIR];
		
		if (inventoryItemCount >= current_carryLimit) {
			RaceInfo.techCountInRace [RaceInfo.KEY_REPAIR] = current_carryLimit;
		} else {
			RaceInfo.techCountInRace [RaceInfo.KEY_REPAIR] = inventoryItemCount;
		}
		Debug.Log ("carryheath" + RaceInfo.techCountInRace [RaceInfo.KEY_REPAIR]);
	}

	public void onBackBtn ()
	{
		// The player stops waiting: out of the room, and no more room rules.
		isLoadingMultiPlayer = false;
		if (PhotonNetwork.inRoom) {
			MultiplayerPan.flg_kicked = false;
			PhotonNetwork.LeaveRoom ();
		}
		this.gameObject.SetActive (false);
		backBtn.gameObject.SetActive (false);
		// Hands control back to course selection.
		courseSelector.onEnter ();
	}

	public void cleanUp ()
	{
		// Clears static singleton references before the scene changes.
		UICarModel.instance = null;
		TutorialManager.instance = null;
		if (rushChat != null) {
			rushChat.removeReferences ();
		}
	}
}
