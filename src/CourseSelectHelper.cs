/*
 * Runs a three-page course carousel (training, missions, PvP) and launches the chosen mode. When a
 * drag is released, findNearest snaps the scroll panel one page toward the drag. It also updates
 * RaceInfo.CourseSelected, RaceInfo.isSinglePlayer, the title and description labels, and the
 * highlighted sprite, and resetCourse does the same for a given page. The other methods set
 * CourseMission.currentMission and hand off to the single-player pane, the tech prompts or the
 * loading screen. onLobbyStartBtn is the final start for both missions and free PvP.
 */
using UnityEngine;

public class CourseSelectHelper : MonoBehaviour {
	public PromptEquip equipReminder;
	public LoadingScreen loadingScreen;
	public UILabel labelCourseDescr;
	public UILabel labelCourseTitle;
	public UIScrollView scrollview;
	public UIPanel scrollViewPanel;
	public UISprite[] list_courseSprite;
	private string[] title    = {"TRAINING MODE", 
		"MISSIONS", 
		"PVP"};
	private string[] descr   = {"TRAINING COURSE WHERE YOU LEARN THE BASIC OF PVP RACE BATTLE.",
		"MISSION MODE CONTAINS ONE-TIME AND DAILY MISSIONS, IT'S A GREAT PLACE TO EARN CP, DIAMONDS AND HARNESS YOUR SKILLS.",
		"FULL BLOWN PLAYER VERSUS PLAYER RACE, STAY AHEAD OF YOUR OPPONENT TO WIN THE RACE."};

	/// <summary>
	/// Clip-offset x of each page, indexed like title, descr and list_courseSprite; the 700 spacing
	/// matches the step used in findNearest.
	/// </summary>
	private int[] snapPos = {-700, 0, 700};
	/// <summary>
	/// The panel is sprung to the negation of this value.
	/// </summary>
	private int currentX = 0;
	private bool listenToRelease = false;

	public int tesetcourse = 0;
	private UISprite currentSprite;
	public PopupPrompt promptRegister;
	public BasicPane PvpModePane;

	private int missionId = 0;

	public SinglePlayerPane singlePane;
	public PromptTechRecommand techRecommand;
	public PromptTechSell techSell;
	public DifficultySelect diffSelect;
	public CourseMissionGrid missionSelect;

	/// <summary>
	/// listenToRelease is raised while dragging and cleared on the first step without a drag, so
	/// onScrollRelease runs exactly once per release.
	/// </summary>
	void FixedUpdate () {
		if(scrollview.isDragging){
			listenToRelease = true;
		}
		if (!scrollview.isDragging && listenToRelease) {
			listenToRelease = false;
			onScrollRelease();
		}
		// Unselected sprites fade at 2 per second until alpha falls below 0.25 (not while hovered)
		// and shrink at 1 per second down to 0.8; the selected sprite climbs back to alpha 1 and
		// scale 1.
		foreach(UISprite sprite in list_courseSprite){
			if(sprite != currentSprite){
				if(sprite.alpha >= 0.25f && sprite.GetComponent<UIButton>().state != UIButtonColor.State.Hover){
					sprite.alpha = sprite.alpha - Time.deltaTime*2;}
				if(sprite.transform.localScale.x > 0.8f){
					float scale = sprite.transform.localScale.x - Time.deltaTime;
					if(scale < 0.8f){
						scale = 0.8f;}
					sprite.transform.localScale = new Vector3(scale, scale, 1);}
			}else{
				if(sprite.alpha < 1f){
					sprite.alpha = sprite.alpha + Time.deltaTime*2;}
				if(sprite.transform.localScale.x < 1f){
					float scale = sprite.transform.localScale.x + Time.deltaTime;
					if(scale > 1f){
						scale = 1f;}
					sprite.transform.localScale = new Vector3(scale, scale, 1);}}
		}
	}

	private void onScrollRelease (){
		SpringPanel.Begin (this.gameObject, new Vector3 (findNearest(scrollViewPanel.clipOffset.x, snapPos), 0,0), 8);
	}

	/// <summary>
	/// Moves at most one page per release, toward the side the offset lies on, clamped at both
	/// ends; an equal offset keeps the page. Example: currentX 0 and offsetX 120 give currentX 700,
	/// page 2, and a return value of -700.
	/// </summary>
	private int findNearest (float offsetX, int[] listpos){
		if (offsetX < currentX) {
			currentX = currentX - 700;
			if(currentX <= snapPos[0]){
				currentX = snapPos[0];
			}
		} else if (offsetX > currentX) {
			currentX = currentX + 700;
			if(currentX >= snapPos[snapPos.Length-1]){
				currentX = snapPos[snapPos.Length-1];
			}
		} 
		// Only page 0 counts as single player.
		for(int i = 0; i < snapPos.Length; i++){
			if (currentX == snapPos[i]){
				if(i == 0){
					RaceInfo.isSinglePlayer = true;
				}else{
					RaceInfo.isSinglePlayer = false;
				}
				resetCourseDescri(i);
				RaceInfo.CourseSelected = i;
				currentSprite = list_courseSprite[i];
			}
		}
		return -currentX;
	}

	public void resetCourse (int course){

		// Only pages 0 and 1 are accepted, so any other value, including PvP page 2, falls back to
		// 1.
		if(course < 0 || course > 1){
			course = 1;
		}
		RaceInfo.CourseSelected = course;
		currentX = snapPos[course];
		SpringPanel.Begin (this.gameObject, new Vector3 (-currentX, 0,0), 8);
		resetCourseDescri(course);
		currentSprite = list_courseSprite[course];
		if(course == 0){
			RaceInfo.isSinglePlayer = true;
		}else{
			RaceInfo.isSinglePlayer = false;
		}
	}

	public void resetCourseDescri (int course){
		labelCourseDescr.text = descr[course];
		labelCourseTitle.text = title[course];
	}

	public void onEnter(){
		var panel = transform.parent.GetComponent<UIPanel>();
		panel.alpha = 0;
		panel.gameObject.SetActive(true);
		panel.GetComponent<TweenAlpha>().ResetToBeginning();
		panel.GetComponent<TweenAlpha>().PlayForward();
		// Entering always opens on the missions page.
		RaceInfo.CourseSelected = 1;
		resetCourse(RaceInfo.CourseSelected);
	}

	public void onExit(){
		var panel = transform.parent.GetComponent<UIPanel>();
		panel.gameObject.SetActive(false);
	}

	public void onCourseSelected(){
		onExit();
		missionId = 44;
		CourseMission.currentMission = missionId;
		singlePane.onSinglePlayerEnter();
	}

	/// <summary>
	/// currentMission is set before the panel closes and the load starts.
	/// </summary>
	public void onLoadMission(int id){
		CourseMission.currentMission = id;
		onExit();
		loadingScreen.LoadSinglePlayer();
	}

	public void onLoadPvp(){
		// onLobbyStartBtn checks for this same 45 to route to free PvP loading.
		CourseMission.currentMission = 45;
		singlePane.onSinglePlayerEnter();
	}

	public void onLoadPvpFriend(){
		CourseMission.currentMission = 85;
		loadingScreen.LoaMultiPlayer();
	}

	public void loadTutorialOne(){
		onLoadMission(0);
	}

	//-------------  callbacks

	public void onPVPCourseBtn(){ // called by UI btn
		// Guests get an error message and the register prompt, and the panel stays open.
		if(UserInfo.isGuest()){
			TutorialManager.instance.onErrorMessage("NEED A REGISTERED ACCOUNT TO PLAY ONLINE PVP.");
			promptRegister.onEnter();
		}else{
			onExit();
			PvpModePane.onEnter();
		}
	}

	public void onStartMissionBtn(int mId){ // called by Mission UI btn
		missionId = mId;
		CourseMission.currentMission = mId;
		// Only categories up to 2 can get a tech recommendation. For them, each listed mission id
		// opens techRecommand with its own argument pair and keeps this panel open, and any other
		// id goes straight to the single-player pane.
		if(MissionCategory.lastCategoryId <= 2){
			// sell tech appropriate to mission
			if(mId == 70){
				techRecommand.Init(0, 2, string.Empty, mId);
			}else if(mId == 75){
				techRecommand.Init(3, 4, string.Empty, mId);
			}else if(mId == 51){
				techRecommand.Init(1, 2, string.Empty, mId);
			}else if(mId == 65){
				techRecommand.Init(0, 2, string.Empty, mId);
			}else if(mId == 14){
				techRecommand.Init(0, 3, string.Empty, mId);
			}else if(mId == 80){
				techRecommand.Init(1, 2, string.Empty, mId);
			}else if(mId == 56){
				techRecommand.Init(1, 5, string.Empty, mId);
			}else if(mId == 87){
				techRecommand.Init(5, 2, string.Empty, mId);
			}else if(mId == 88){
				techRecommand.Init(1, 2, string.Empty, mId);
			}
			else{
				singlePane.onSinglePlayerEnter();
				onExit();
			}
		}else{
			singlePane.onSinglePlayerEnter();
			onExit();
		}
	}

	public void checkTechAvailableThenStartRace(){
		// These two tech keys index both the carriable and the inventory tables below.
		var tech1 = RaceInfo.tech[0];
		var tech2 = RaceInfo.tech[1];
		// Opens the sell prompt when the carriable count of either equipped tech, or of the repair
		// slot, exceeds what is in inventory.
		if(RaceInfo.techCarriable_Multiplayer[tech1] > RaceInfo.techInventory[tech1] ||
			RaceInfo.techCarriable_Multiplayer[tech2] > RaceInfo.techInventory[tech2] ||
			RaceInfo.techCarriable_Multiplayer[RaceInfo.KEY_REPAIR] > RaceInfo.techInventory[RaceInfo.KEY_REPAIR]){
			techSell.Init();
		}else{
			// start race
			onLobbyStartBtn();
		}
	}

	public void onLobbyStartBtn(){ // called by singleplayer UI btn, panel[TeamSelectPanel]
		// 45 goes to free PvP loading; every other id goes through onLoadMission with missionId,
		// which was last set by onStartMissionBtn or onCourseSelected.
		if(CourseMission.currentMission == 45){
			loadingScreen.LoadFreePvp();
			singlePane.onSinglePlayerExit();
		}else{
			singlePane.onSinglePlayerExit();
			onLoadMission(missionId);
		}
	}
}
