/*
 * Drives the game's one-time tutorials and a set of shared popups. The garage, equip, mission,
 * start, shop and tune tips and five in-race tip stages are tracked as shown flags.
 * saveTutorialData writes them as an eleven-entry list, reloadStateFromSave reads them back by the
 * same indices, and the lobby and car-equip flags use separate saveBool keys. In a race,
 * onCheckPoint or a showIngameN call picks a slide list and arms a countdown; FixedUpdate fires
 * showNextTip, and onIngameTipFinished rearms it, so slides alternate with play until the list
 * runs out. Other components reach this object through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {
	public UITip tipCarSelect;
	public GameObject[] equipTip;
	public GameObject[] tuneTip;
	public UISprite bg_sprite;
	public GameObject equipTip0;
	public GameObject equipTip1;
	public GameObject equipTip2;
	public GameObject missionTip;
	public GameObject modeTip;
	public GameObject startTip;
	public GameObject startTip2;
	public GameObject startTip3;
	public GameObject startTip4;
	public GameObject startTip5;
	public GameObject multiPlayerTip;
	public GameObject shopTip;
	public GameObject garageTipInit;

	public GameObject[] garageTip;
	public GameObject[] ingameTip;
	public GameObject[] MISC;
	public GameObject lobbyDisplay;
	public GameObject invitePopup;
	public GameObject userNotFoundPopup;
	public GameObject errorMessagePopup;


	private bool isGarageTipShown = false;
	private bool isEquipTipShown = false;
	private bool isMissionTipShown = false;
	private bool isCarEquipTipShown = false;

	private bool isStartShown = false;
	private bool isLobbyShown = false;
	
	private bool isInRaceShown0 = false;
	private bool isInRaceShown1 = false;
	private bool isInRaceShown2 = false;
	private bool isInRaceShown3 = false;
	private bool isInRaceShown4 = false;
	private bool isShopShown = false;
	private bool isTuneTipShown = false;

	/// <summary>
	/// Slides of the in-race stage now playing; showNextTip walks it with ingameTipCursor.
	/// </summary>
	public TweenAlpha[] listOfCurrentMission;
	/// <summary>
	/// Step counter shared by showGarageTip, showEquipTip and showIngameTip. onEnterGarage,
	/// onEnterSinglePlayer, onEnterShop and the multiplayer tips reset it to 0, so whichever
	/// sequence runs next starts at its first step.
	/// </summary>
	private int tipCursor = 0;
	public TweenAlpha[] ingameTipList0;
	public TweenAlpha[] ingameTipList1;
	public TweenAlpha[] ingameTipList2;
	public TweenAlpha[] ingameTipList3;
	public TweenAlpha[] ingameTipList4;

	public MapItemManager itemManager;
	public bool alwaysShowTutorial = false;
	public bool isInRace;
	private bool displayingIngameTutorial;
	private bool showingTip = false;
	public bool saveAfterMsg;
	public bool isTutorialStage = false;
	private int tuneTipCursor = 0;
	private int tune0ClickCount = 0;


	/// <summary>
	/// Seconds left before FixedUpdate shows the next in-race slide; it only counts down while
	/// isOnCooldown is set.
	/// </summary>
	private float tipCooldown = 0f;
	private bool isOnCooldown;
	private int ingameTipCursor = 0;
	private TweenAlpha currentIngameSlide;
	private bool screenTapped;

	public UILabel labelReleaseMSG;
	public GameObject releasePopup;
	public UILabel errorMsg;
	public PopupPrompt promptRegister;
	public UILabel invitationMsg;
	public UILabel userNotfoundLabel;
	
	public static TutorialManager instance = null;
	/// <summary>
	/// While true, onEnterSinglePlayer shows no tip at all.
	/// </summary>
	public static bool isShowingUITip = false;

	public UITip tipStart;
	public UITip tipLobby;
	string keyUITipLobby = "keyUITipLobby";
	/// <summary>
	/// With alwaysShowTutorial, the private flags still hold their false initializers here, so
	/// saving before the reload writes an all-unshown list and every list-stored tip shows again;
	/// the lobby and car-equip keys are not touched.
	/// </summary>
	void Awake(){
		instance = this;
		if (alwaysShowTutorial){
			saveTutorialData();
		}

		reloadStateFromSave();
	}

	public void reloadStateFromSave(){
		List<bool> flags = SaveDataManager.loadTipData ();
		// A null list returns early, leaving every flag at false so each tip counts as unshown.
		if (flags == null) {
			//show all tip
			return;		
		}
		// Indices must match the order saveTutorialData adds them: 0 garage, 1 equip, 2 mission, 3
		// start, 4 to 8 race stages 0 to 4, 9 shop, 10 tune.
		isGarageTipShown = flags [0];
		isEquipTipShown = flags [1];
		isMissionTipShown = flags [2];
		isStartShown = flags [3];
		isShopShown = flags [9];
		isTuneTipShown = flags [10];
		isLobbyShown = SaveDataManager.loadBool (keyUITipLobby);
		isInRaceShown0 = flags [4];
		isInRaceShown1 = flags [5];
		isInRaceShown2 = flags [6];
		isInRaceShown3 = flags [7];
		isInRaceShown4 = flags [8];
		isCarEquipTipShown = SaveDataManager.loadBool ("KEY_TIP_CAREQUIP");
	}

	/// <summary>
	/// Only the garage, equip, mission and start flags count here; shop, tune, lobby and car-equip
	/// are not checked.
	/// </summary>
	public bool isAllUITipShown(){
		return isGarageTipShown && 
			isEquipTipShown && 
				isMissionTipShown && 
					isStartShown;
	}

	/// <summary>
	/// True only when all five in-race stages have been started.
	/// </summary>
	public bool isAllIngameShown(){
		if (!isInRaceShown0 ||
		    !isInRaceShown1 ||
		    !isInRaceShown2 ||
		    !isInRaceShown3 ||
		    !isInRaceShown4
		    ) {
			return false;
		}
		return true;
	}

	void Start () {
	}

	/// <summary>
	/// The showIngameN methods pick a slide list and a lead-in delay but do not reset
	/// ingameTipCursor, so slides begin at whatever index the cursor already holds.
	/// </summary>
	public void showIngame0(){
		isTutorialStage = true;
		Debug.Log ("showingame0");
		listOfCurrentMission = ingameTipList0;
		displayingIngameTutorial = true;
		tipCooldown = 5f;
		isOnCooldown = true;

	}

	public void showIngame1(){
		isTutorialStage = true;
		listOfCurrentMission = ingameTipList1;
		displayingIngameTutorial = true;
		tipCooldown = 12f;
		isOnCooldown = true;
	}

	public void showIngame2(){
		isTutorialStage = true;
		listOfCurrentMission = ingameTipList3;
		displayingIngameTutorial = true;
		tipCooldown = 7f;
		isOnCooldown = true;
	}

	public void showIngame3(){
		isTutorialStage = true;
		listOfCurrentMission = ingameTipList4;
		displayingIngameTutorial = true;
		tipCooldown = 7f;
		isOnCooldown = true;
	}



	/// <summary>
	/// Each checkpoint starts at most one stage, the first whose flag is still false in order 0 to
	/// 4, and only in single-player races. The flag is set in memory now and reaches the save only
	/// when saveTutorialData next runs, such as when showNextTip runs out of slides. Example: with
	/// stages 0 and 1 shown, the next checkpoint plays ingameTipList2 after a 7 second lead-in.
	/// </summary>
	public void onCheckPoint(){
		if (isInRace && !StageMaster.current.isMultiplayer) {
			if (!isInRaceShown0){
				ingameTipCursor = 0;
				isInRaceShown0 = true;
				listOfCurrentMission = ingameTipList0;
				displayingIngameTutorial = true;
				tipCooldown = 4f;
				isOnCooldown = true;
			} else if (!isInRaceShown1){
				ingameTipCursor = 0;
				isInRaceShown1 = true;
				listOfCurrentMission = ingameTipList1;
				displayingIngameTutorial = true;
				tipCooldown = 7f;
				isOnCooldown = true;
			} else if (!isInRaceShown2){
				ingameTipCursor = 0;
				isInRaceShown2 = true;
				listOfCurrentMission = ingameTipList2;
				displayingIngameTutorial = true;
				tipCooldown = 7f;
				isOnCooldown = true;
			} else if (!isInRaceShown3){
				ingameTipCursor = 0;
				isInRaceShown3 = true;
				listOfCurrentMission = ingameTipList3;
				displayingIngameTutorial = true;
				tipCooldown = 7f;
				isOnCooldown = true;
			} else if (!isInRaceShown4){
				ingameTipCursor = 0;
				isInRaceShown4 = true;
				listOfCurrentMission = ingameTipList4;
				tipCooldown = 7f;
				isOnCooldown = true;
				displayingIngameTutorial = true;

			}
		}
	}

	/// <summary>
	/// The counter is never reset, so the third click advances the tune tips and so does every
	/// later click.
	/// </summary>
	public void onTuneTip0Click(){
		if (++tune0ClickCount >= 3){
			showNextTuneTip();
		}
	}

	/// <summary>
	/// Hides every tune tip, then shows the one at the cursor. With three tips, successive calls
	/// show tip 0, 1 and 2; the fourth call leaves all of them hidden.
	/// </summary>
	public void showNextTuneTip(){
		foreach (GameObject g in tuneTip){
			g.SetActive(false);
		}
		if (tuneTipCursor < tuneTip.Length){
			tuneTip[tuneTipCursor].SetActive(true);
			tuneTipCursor++;
		}
	}



	/// <summary>
	/// Places the item at x = 0, y = 0, 30 units ahead of the player car along z; the other spawn
	/// helpers differ only in the item id.
	/// </summary>
	public void spawnBomb(){
		itemManager.spawnItemAtPos(new Vector3(0, 0, PlayerCar.instance.transform.position.z + 30f), MapItemManager.idBomb);
	}

	public void spawnBoost(){
		itemManager.spawnItemAtPos(new Vector3(0, 0, PlayerCar.instance.transform.position.z + 30f), MapItemManager.idBoost);
	}
	
	public void spawnRepairkit(){
		itemManager.spawnItemAtPos(new Vector3(0, 0, PlayerCar.instance.transform.position.z + 30f), MapItemManager.idHeath);
	}
	
	public void spawnDiamond(){
		itemManager.spawnItemAtPos(new Vector3(0, 0, PlayerCar.instance.transform.position.z + 30f), MapItemManager.idDiamond);
	}

	public void callHeliInSec(){
		Debug.Log("call heli");
		StageMaster.current.turnOnHeli(false);
	}

	public void callInPolice(){
		StartCoroutine(callPoliceInSec(10));
	}

	/// <summary>
	/// WaitForSeconds runs on scaled time, so the delay pauses while a tip holds timeScale at 0.
	/// </summary>
	IEnumerator callPoliceInSec(int sec){
		yield return new WaitForSeconds(sec);
		CarGenerator.instance.generatePolice();
	}

	public bool isDisplayingIngameTutorial(){
		return displayingIngameTutorial;
	}

	public bool isShowingTipSlide(){
		return showingTip;
	}


	/// <summary>
	/// Clears the list-stored flags and the car-equip flag and saves both; isTuneTipShown and the
	/// lobby flag keep their values.
	/// </summary>
	public void resetAllVariables(){
		isGarageTipShown = false;
		isEquipTipShown = false;
		isMissionTipShown = false;
		isStartShown = false;
		isShopShown = false;
		isCarEquipTipShown = false;
		isInRaceShown0 = false;
		isInRaceShown1 = false;
		isInRaceShown2 = false;
		isInRaceShown3 = false;
		isInRaceShown4 = false;
		saveTutorialData ();
		SaveDataManager.saveBool ("KEY_TIP_CAREQUIP", isCarEquipTipShown);
	}

	/// <summary>
	/// Unity does not run FixedUpdate while timeScale is 0, so the countdown holds during freezing
	/// slides. Once it fires it stays off: showNextTip loads the next cooldownTime, but only
	/// onIngameTipFinished rearms it, so each slide waits for the previous one to be dismissed.
	/// </summary>
	void FixedUpdate(){
		if (PlayerCar.instance != null){
			if (isOnCooldown){
				tipCooldown -= Time.deltaTime;
				if (tipCooldown <= 0){
					isOnCooldown = false;
					showNextTip();
				}
			}
		}
	}

	public void onEndTutorial(){
		displayingIngameTutorial = false;
	}

	IEnumerator showTipInSec(float sec){
		yield return new WaitForSeconds(sec);
		showNextTip();
	}

	/// <summary>
	/// Closes the current slide, resumes time and restarts the countdown using the cooldownTime
	/// that showNextTip loaded. Example: dismissing a slide whose node has cooldownTime 3 brings up
	/// the next slide after about 3 seconds of play.
	/// </summary>
	public void onIngameTipFinished(){
		Time.timeScale = 1f;
		isOnCooldown = true;
		showingTip = false;
		if (currentIngameSlide != null)
			currentIngameSlide.gameObject.SetActive(false);
		PlayerCar.instance.sfxManager.transform.parent.GetComponent<BGMPlayer>().resetVolume();
	}

	/// <summary>
	/// When the cursor passes the end, the stage is done: the flags are saved, and because
	/// isOnCooldown stays false no further slide is scheduled. An empty list saves at once.
	/// </summary>
	public void showNextTip(){
		//nothing to show... end this function
		if (ingameTipCursor >= listOfCurrentMission.Length ){
			saveTutorialData ();
			return;
		}

		listOfCurrentMission [ingameTipCursor].gameObject.SetActive (true);
		listOfCurrentMission [ingameTipCursor].ResetToBeginning ();
		listOfCurrentMission [ingameTipCursor].PlayForward ();
		// This is the delay before the following slide; it only starts counting after
		// onIngameTipFinished.
		tipCooldown = listOfCurrentMission [ingameTipCursor].GetComponent<IngameTipNode> ().cooldownTime;
		// doFreezeScreen stops game time until onIngameTipFinished sets it back to 1.
		if (listOfCurrentMission [ingameTipCursor].GetComponent<IngameTipNode> ().doFreezeScreen)
			Time.timeScale = 0;
		currentIngameSlide = listOfCurrentMission [ingameTipCursor];
		ingameTipCursor++;
		showingTip = true;
		PlayerCar.instance.sfxManager.muteVolume();
		PlayerCar.instance.sfxManager.transform.parent.GetComponent<BGMPlayer> ().muteVolume ();
	}

	/// <summary>
	/// Only the first tap schedules a slide; screenTapped is never cleared in this class, so later
	/// taps do nothing.
	/// </summary>
	public void onLeftRgihtScreenTap(){
		if (!screenTapped){
			screenTapped = true;
			StartCoroutine (showTipInSec (5));
		}
	}

	/// <summary>
	/// Resumes play and, after 5 seconds of game time, shows the next slide of the current list
	/// through showNextTip.
	/// </summary>
	public void onIngame1Complete(){
		Time.timeScale = 1f;
		StartCoroutine (showTipInSec (5));
		showingTip = false;
		PlayerCar.instance.sfxManager.transform.parent.GetComponent<BGMPlayer>().resetVolume();
	}

	public void onIngame2Complete(){
		ingameTip[2].SetActive(false);
		Time.timeScale = 1f;
		StartCoroutine (showTipInSec (5));
		showingTip = false;
		PlayerCar.instance.sfxManager.transform.parent.GetComponent<BGMPlayer> ().resetVolume ();
	}

	/// <summary>
	/// showIngameTip sets timeScale for the step it opens, and the next line then forces 0, so time
	/// stays frozen whatever step tipCursor is on.
	/// </summary>
	public void onIngame3Complete(){
		ingameTip[3].SetActive(false);

		showIngameTip ();
		Time.timeScale = 0;
	}

	public void onIngame4Complete(){
		ingameTip[4].SetActive(false);
		Time.timeScale = 1f;
		StartCoroutine (showTipInSec (2));
		showingTip = false;
		PlayerCar.instance.sfxManager.transform.parent.GetComponent<BGMPlayer> ().resetVolume ();
	}

	/// <summary>
	/// Time is frozen before showIngameTip runs, so step 0 there sets it back to 1 while any other
	/// step keeps it at 0.
	/// </summary>
	public void onIngame5Complete(){
		ingameTip[5].SetActive(false);
		Time.timeScale = 0;
		showIngameTip ();
		showingTip = false;
	}

	/// <summary>
	/// Last step of the ingameTip sequence: play resumes and nothing further is queued.
	/// </summary>
	public void onIngame6Complete(){
		ingameTip[6].SetActive(false);
		Time.timeScale = 1f;
		showingTip = false;
		PlayerCar.instance.sfxManager.transform.parent.GetComponent<BGMPlayer>().resetVolume();
	}

	public void onEnterShop(){
		tipCursor = 0;
	}

	
	/// <summary>
	/// The popup starts fully transparent so that its forward tween fades it in over the new label
	/// text.
	/// </summary>
	public void onReleasePopup(string message, string url){
		labelReleaseMSG.text = message;
		releasePopup.GetComponent<UIWidget> ().alpha = 0;
		releasePopup.SetActive (true);
		releasePopup.GetComponent<UIPlayTween> ().playDirection = AnimationOrTween.Direction.Forward;
		releasePopup.GetComponent<UIPlayTween> ().Play (true);
	}
	/// <summary>
	/// The object is kept active so the reverse tween can run and fade it out; the other exit
	/// handlers follow the same pattern.
	/// </summary>
	public void onReleasepopExit(){
		releasePopup.SetActive(true);
		releasePopup.GetComponent<UIPlayTween> ().playDirection = AnimationOrTween.Direction.Reverse;
		releasePopup.GetComponent<UIPlayTween> ().Play (true);
	}


	public void onErrorMessage(string message, float delay){
		StartCoroutine (showErrorMsgWithDelay (message, delay));
	}

	/// <summary>
	/// Scaled-time delay, so a frozen tip also postpones the message.
	/// </summary>
	IEnumerator showErrorMsgWithDelay(string msg, float time){
		yield return new WaitForSeconds (time);
		onErrorMessage (msg);
	}
	public void onErrorMessage(string message){
		errorMsg.text = message;
		errorMessagePopup.GetComponent<UIWidget> ().alpha = 0;
		errorMessagePopup.SetActive (true);
		errorMessagePopup.GetComponent<UIPlayTween> ().playDirection = AnimationOrTween.Direction.Forward;
		errorMessagePopup.GetComponent<UIPlayTween> ().Play (true);
	}

	/// <summary>
	/// saveAfterMsg is cleared first so that the next exit closes normally. A guest gets the
	/// register message and prompt, and the popup stays open with that text. Any other user
	/// triggers sendToCloud, and the popup then fades out.
	/// </summary>
	public void onErrorMessageExit(){
		if (saveAfterMsg){
			instance.saveAfterMsg = false;
			if (UserInfo.isGuest ()){
				onErrorMessage ("REGISTER AN ACCOUNT TO BACKUP YOUR SAVEDATA TO CLOUD!");
				promptRegister.onEnter ();
				return;
			} else {
				SaveDataManager.instance.sendToCloud ();
			}
		}
		errorMessagePopup.SetActive (true);
		errorMessagePopup.GetComponent<UIPlayTween> ().playDirection = AnimationOrTween.Direction.Reverse;
		errorMessagePopup.GetComponent<UIPlayTween> ().Play (true);


	}

	/// <summary>
	/// Callers must run this through StartCoroutine. The closing call goes through
	/// onErrorMessageExit, so a pending saveAfterMsg is handled there as well.
	/// </summary>
	public IEnumerator showErrorMessageForSec(string msg, float time){
		onErrorMessage (msg);
		yield return new WaitForSeconds (time);
		onErrorMessageExit ();
	}

	

	public void onInvitation(string name){
		invitationMsg.text = "RECEIVED MULTIPLAYER INVITATION\nFROM: " + name;
		invitePopup.GetComponent<UIWidget> ().alpha = 0;
		invitePopup.SetActive (true);
		invitePopup.GetComponent<UIPlayTween> ().playDirection = AnimationOrTween.Direction.Forward;
		invitePopup.GetComponent<UIPlayTween> ().Play (true);
	}

	public void onInvitationClose(){
		invitePopup.SetActive (true);
		invitePopup.GetComponent<UIPlayTween> ().playDirection = AnimationOrTween.Direction.Reverse;
		invitePopup.GetComponent<UIPlayTween> ().Play (true);
	}

	/// <summary>
	/// Example: names A and B give seven leading spaces, then "A B " and the fixed sentence; an
	/// empty list leaves just the spaces and the sentence.
	/// </summary>
	public void showUserNotFound(List<string> names){
		string message = "       ";
		foreach (string s in names) {
			message += s + " ";
		}
		message += "IS NOT ONLINE TO RECEIVE THE INVITE. THESE PLAYERS ARE EITHER OFFLINE OR USER NAME ENTERED WAS INCORRECT";
		userNotfoundLabel.text = message;
		userNotFoundPopup.GetComponent<UIWidget> ().alpha = 0;
		userNotFoundPopup.SetActive (true);
		userNotFoundPopup.GetComponent<UIPlayTween> ().playDirection = AnimationOrTween.Direction.Forward;
		userNotFoundPopup.GetComponent<UIPlayTween> ().Play (true);
	}

	public void exitUserNotFound(){
		userNotFoundPopup.SetActive(true);
		userNotFoundPopup.GetComponent<UIPlayTween> ().playDirection = AnimationOrTween.Direction.Reverse;
		userNotFoundPopup.GetComponent<UIPlayTween> ().Play (true);
	}
	

	/// <summary>
	/// Opens the first garage step only while the garage flag is unset; later steps come from
	/// further showGarageTip calls.
	/// </summary>
	public void onEnterGarage(){
		tipCursor = 0;
		if (!isGarageTipShown){
			showGarageTip();
		}
	}

	/// <summary>
	/// Shows at most one tip per entry, the first that applies in this order: lobby, mission, car
	/// select (needs at least two cars owned), equip, then the garage intro once the first
	/// MissionGrid.list_missionVar value exceeds 3. The lobby and car-select flags are saved under
	/// their own keys before the tip opens, so each shows once even if the player leaves early.
	/// </summary>
	public void onEnterSinglePlayer(){
		tipCursor = 0;
		if (!isShowingUITip){
			if (!isLobbyShown) {
				SaveDataManager.saveBool(keyUITipLobby, true);
				isLobbyShown = true;
				tipLobby.onEnter();
			}
			else if (!isMissionTipShown){
				showMissionTip();
			} else if (!isCarEquipTipShown && CarInfo.carOwned >= 2){
				SaveDataManager.saveBool ("KEY_TIP_CAREQUIP", true);
				isCarEquipTipShown = true;
				tipCarSelect.onEnter();
			} else if (!isEquipTipShown){
				showEquipTip();
			} else if (!isGarageTipShown && MissionGrid.list_missionVar != null && MissionGrid.list_missionVar[0] > 3){
				showGarageInit();
			}
		}
	}

	public void showSinglePlayerModeTip(){
		modeTip.GetComponent<UIWidget> ().alpha = 0;
		modeTip.SetActive (true);
		modeTip.GetComponent<TweenAlpha> ().PlayForward ();
	}

	public void exitSinglePlayerModeTip(){
		modeTip.gameObject.SetActive (false);
	}

	public void onEnterTechMenu(){
	}

	//ingame Tip
	public void showIngameTip(){
		// Hides every step, fades in the one at tipCursor and advances the cursor. Step 0 leaves
		// the game running, while steps 1 to 6 freeze it until an onIngameNComplete handler
		// resumes it. A cursor past 6 shows nothing but still mutes audio and sets showingTip.
		showingTip = true;
		PlayerCar.instance.sfxManager.muteVolume();
		PlayerCar.instance.sfxManager.transform.parent.GetComponent<BGMPlayer>().muteVolume();
		foreach (GameObject g in ingameTip){
			g.SetActive(false);
		}

		if (tipCursor == 0){
			Time.timeScale = 1f;
			ingameTip[0].GetComponent<UIWidget> ().alpha = 0;
			ingameTip[0].SetActive(true);
			ingameTip[0].GetComponent<TweenAlpha> ().PlayForward ();
		} else if (tipCursor == 1){
			Time.timeScale = 0f;
			ingameTip[1].GetComponent<UIWidget> ().alpha = 0;
			ingameTip[1].SetActive(true);
			ingameTip[1].GetComponent<TweenAlpha> ().PlayForward ();
		} else if (tipCursor == 2){
			Time.timeScale = 0f;
			ingameTip[2].GetComponent<UIWidget> ().alpha = 0;
			ingameTip[2].SetActive(true);
			ingameTip[2].GetComponent<TweenAlpha> ().PlayForward ();
		} else if (tipCursor == 3){
			Time.timeScale = 0f;
			ingameTip[3].GetComponent<UIWidget> ().alpha = 0;
			ingameTip[3].SetActive(true);
			ingameTip[3].GetComponent<TweenAlpha> ().PlayForward ();
		} else if (tipCursor == 4){
			Time.timeScale = 0f;
			ingameTip[4].GetComponent<UIWidget> ().alpha = 0;
			ingameTip[4].SetActive(true);
			ingameTip[4].GetComponent<TweenAlpha> ().PlayForward ();
		} else if (tipCursor == 5){
			Time.timeScale = 0f;
			ingameTip[5].GetComponent<UIWidget> ().alpha = 0;
			ingameTip[5].SetActive(true);
			ingameTip[5].GetComponent<TweenAlpha> ().PlayForward ();
		} else if (tipCursor == 6){
			Time.timeScale = 0f;
			ingameTip[6].GetComponent<UIWidget> ().alpha = 0;
			ingameTip[6].SetActive(true);
			ingameTip[6].GetComponent<TweenAlpha> ().PlayForward ();
		}
		tipCursor++;
	}


	// MULTIPLAYER TIP
	public void showMultiplayerTip(){
		tipCursor = 0;
		multiPlayerTip.GetComponent<UIWidget> ().alpha = 0;
		multiPlayerTip.SetActive (true);
		multiPlayerTip.GetComponent<TweenAlpha> ().PlayForward ();
	}

	//multiplayer no connection tip
	public void showMultiplayerNoConnect(){
		tipCursor = 0;
		MISC [0].GetComponent<UIWidget> ().alpha = 0f;
		MISC [0].SetActive (true);
		MISC [0].GetComponent<TweenAlpha> ().PlayForward ();
	}

	/// <summary>
	/// The start tips form a chain: each later call hides the previous step and shows the next, and
	/// onCloseBtn hides them all.
	/// </summary>
	public void showStartTip2(){
		startTip2.SetActive (true);
	}

	public void showStartTip3(){
		startTip2.SetActive(false);
		startTip3.SetActive (true);
	}

	public void showStartTip4(){
		startTip3.SetActive(false);
		startTip4.SetActive (true);
	}

	public void showStartTip5(){
		startTip4.SetActive(false);
		startTip5.SetActive (true);
	}

	/// <summary>
	/// The flag is saved before the first tip shows, so the tune tips appear on the first visit
	/// only, even if the player leaves midway.
	/// </summary>
	public void onEnterTuneMenu(){
		if (!isTuneTipShown) {
			isTuneTipShown = true;
			saveTutorialData ();
			tuneTipCursor = 0;
			showNextTuneTip ();
		}
	}

	/// <summary>
	/// Step 0 fades in, and steps 1 and 2 appear directly; any later cursor keeps showing step 3.
	/// The flag is saved on the first call.
	/// </summary>
	public void showGarageTip(){
		
		foreach (GameObject g in garageTip){
			g.SetActive(false);
		}
		
		if (tipCursor == 0) {
			garageTip[0].GetComponent<UILabel> ().alpha = 0;
			garageTip [0].SetActive (true);
			garageTip[0].GetComponent<TweenAlpha> ().PlayForward ();
		} else if (tipCursor == 1){
			garageTip[1].SetActive(true);
		} else if (tipCursor == 2){
			garageTip[2].SetActive(true);
		} else {
			garageTip[3].SetActive(true);
		}
		tipCursor++;
		if (!isGarageTipShown){
			isGarageTipShown = true;
			saveTutorialData();
		}
	}
	
	
	/// <summary>
	/// Shows equipTip[tipCursor], so the number of calls since the last reset must stay below
	/// equipTip.Length.
	/// </summary>
	public void showEquipTip(){
		
		foreach (GameObject g in equipTip){
			g.SetActive(false);
		}

		equipTip[tipCursor].SetActive(true);
		tipCursor++;
		if (!isEquipTipShown){
			isEquipTipShown = true;
			saveTutorialData();
		}
	}

	public void showMissionTip(){
		missionTip.GetComponent<UILabel> ().alpha = 0;
		missionTip.SetActive (true);
		missionTip.GetComponent<TweenAlpha> ().PlayForward ();
		
		if (!isMissionTipShown){
			isMissionTipShown = true;
			saveTutorialData();
		}
	}




	/// <summary>
	/// Hides the garage tips, the MISC entries and the single-object tips; the equipTip, tuneTip
	/// and ingameTip arrays are left as they are.
	/// </summary>
	public void onCloseBtn(){
		foreach (GameObject g in garageTip){
			g.SetActive(false);
		}
		foreach (GameObject g in MISC){
			g.SetActive(false);
		}

		modeTip.SetActive (false);
		equipTip0.SetActive(false);
		equipTip1.SetActive(false);
		equipTip2.SetActive(false);
		startTip.SetActive(false);
		startTip2.SetActive(false);
		startTip3.SetActive(false);
		startTip4.SetActive(false);
		startTip5.SetActive(false);
		missionTip.SetActive(false);
		shopTip.SetActive(false);
		multiPlayerTip.SetActive (false);

	}

	/// <summary>
	/// The order here defines the saved indices that reloadStateFromSave reads; a new flag must be
	/// appended here and read at the same index there.
	/// </summary>
	void saveTutorialData(){
		List<bool> list = new List<bool>();
		list.Add (isGarageTipShown);
		list.Add (isEquipTipShown);
		list.Add (isMissionTipShown);
		list.Add (isStartShown);
		list.Add (isInRaceShown0);
		list.Add (isInRaceShown1);
		list.Add (isInRaceShown2);
		list.Add (isInRaceShown3);
		list.Add (isInRaceShown4);
		list.Add (isShopShown);
		list.Add (isTuneTipShown);

		SaveDataManager.saveTipData (list);
	}

	public bool isReadyForMultiplayer(){
		return isStartShown;
	}

	public void showGarageInit(){
		garageTipInit.SetActive (true);
	}

	public void ExitGarageInit(){
		garageTipInit.SetActive (false);
	}

	/// <summary>
	/// Runs once: the start flag, which isReadyForMultiplayer reports, is set and saved on the
	/// first call only.
	/// </summary>
	public void checkStartTip(){
		if (!isStartShown){
			isStartShown = true;
			tipStart.onEnter();
			saveTutorialData();
		}
	}
	
	
	
}
