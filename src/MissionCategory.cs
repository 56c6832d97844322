/*
 * One difficulty tile on the course menu, named by id in the table below. Start shows the tile
 * blue when unlocked and grey when locked. Ids 0 and 1 are always open; otherwise a saved flag or
 * checkUnlocked decides. checkUnlocked needs every mission of the previous difficulty complete,
 * then saves the flag, unlocks cars and shows a prompt. Clicking an unlocked tile opens its
 * mission grid. Static helpers test whether a difficulty is fully done, normally or daily.
 */
using UnityEngine;

public class MissionCategory : MonoBehaviour {
	/* difficulty id
	 * 0 LIGHT
	 * 1 NORMAL
	 * 2 BEGINER
	 * 3 INTERMEDIATE
	 * 4 ADVANCED
	 * 5 EXPERT
	 * 6 PRO
	 * 7 VETERAN
	 * 8 ELITE
	 * 9 MASTER
	 * 10 IMPOSIBLE
	 */
	
	public const string KEY_DIFF_UNLOCKED = "KEY_DIFF_UNLOCKED";
	public const string KEY_DIFF_COMPLETE = "KEY_DIFF_COMPLETE";
	
	
	public PromptDifficulty promptDiffUnlock;
	public UISprite spriteComp;
	public GameObject categorySelect;
	public CourseMissionGrid missionSelect;
	
	
	public int id = 0;
	public UISprite[] stars;
	public UIButton frame;
	public UISprite line;
	public UILabel labelDiff;
	public UILabel labelDescr;
	
	private bool isUnlocked = true;
	
	/// <summary>
	/// Static, so the last opened tile id persists across scene loads within a session.
	/// </summary>
	public static int lastCategoryId = 0;
	
	void Start() {
		// Once saved, the flag short-circuits checkUnlocked, so its car unlocks and prompt run
		// only when the flag is first found missing.
		if (id < 2 || SaveDataManager.loadBool(KEY_DIFF_UNLOCKED + id) == true) {
			isUnlocked=true;
			Debug.Log("unlocked by start");
			foreach (UISprite item in stars) {
				item.color = new Color(0f,0.67f,1f,1f);
			}
			frame.defaultColor = new Color(0f,0.67f,1f,1f);
			labelDiff.color= new Color(0f,0.71f,1f,1f);
			labelDescr.color = new Color(1f,1f,1f,1f);
			line.color = new Color(0f,0.67f,1f,1f);
		}else {
			//check if this difficulty is unlocked
			isUnlocked = checkUnlocked(id);
			if (!isUnlocked) {
				foreach (UISprite item in stars) {
					item.color = new Color(0.3f,0.3f,0.3f,1f);
				}
				frame.defaultColor = new Color(0.3f,0.3f,0.3f,1f);
				labelDiff.color= new Color(0.3f,0.3f,0.3f,1f);
				labelDescr.color = new Color(0.3f,0.3f,0.3f,1f);
				line.color = new Color(0.3f,0.3f,0.3f,1f);
			}else {
				foreach (UISprite item in stars) {
					item.color = new Color(0f,0.67f,1f,1f);
				}
				frame.defaultColor = new Color(0f,0.67f,1f,1f);
				labelDiff.color= new Color(0f,0.71f,1f,1f);
				labelDescr.color = new Color(1f,1f,1f,1f);
				line.color = new Color(0f,0.67f,1f,1f);
			}
		}
		spriteComp.gameObject.SetActive(checkComplete(id));
	}
	
	public void onCategoryClick() {
		if (isUnlocked) {
			categorySelect.SetActive(false);
			missionSelect.onEnterMissionSelect(id);
			lastCategoryId = id;
		}else {
			//show not enough complete
			TutorialManager.instance.onErrorMessage("DIFFICULTY LOCKED!");
		}
	}
	
	
	public bool checkUnlocked (int diffId) {
		bool isUnlocked =false;
		
		// Unlocking depends on the level below, e.g. diffId 3 looks at difficulty 2's missions.
		int[] indexes = CourseMission.getDifficulty(diffId-1);
		
		int countComplete = 0;
		for (int i =0;i < indexes.Length ; i++) {
			if (CourseMission.list[indexes[i]].isCompleted)
				countComplete++;
		}
		// An empty index list counts as complete, since 0 >= 0.
		if (countComplete >= indexes.Length){
			isUnlocked = true;
			SaveDataManager.saveBool(KEY_DIFF_UNLOCKED + diffId,true);
			
			// unlocked new cars ......... 
			switch(diffId){
				// Each difficulty opens specific car slots for CP purchase, e.g. 7 opens slots 8
				// and 9.
				case 2:
				CarInfo.unlockableViaCP[2]=true;
				CarInfo.unlockableViaCP[3]=true;
				break;
				case 3:
				CarInfo.unlockableViaCP[4]=true;
				break;
				case 4:
				CarInfo.unlockableViaCP[5]=true;
				break;
				case 5:
				CarInfo.unlockableViaCP[6]=true;
				break;
				case 6:
				CarInfo.unlockableViaCP[7]=true;
				break;
				case 7:
				CarInfo.unlockableViaCP[8]=true;
				CarInfo.unlockableViaCP[9]=true;
				break;
				case 8:
				CarInfo.unlockableViaCP[10]=true;
				CarInfo.unlockableViaCP[11]=true;
				break;
				case 9:
				CarInfo.unlockableViaCP[12]=true;
				break;
				case 10:
				CarInfo.unlockableViaCP[13]=true;
				break;
			
			}
			
			if (diffId >= 2 && diffId <= 10)
				promptDiffUnlock.Init(diffId);
				
		}
		
		return isUnlocked;
	}
	
	public bool checkComplete(int diffId) {
		bool isComplete = false;
		
		int[] indexes = CourseMission.getDifficulty(diffId);
		
		
		int countComplete = 0;
		for (int i =0;i < indexes.Length ; i++) {
			
			if (CourseMission.list[indexes[i]].isCompleted){
				countComplete++;
			}
		}
		// Completion can never exceed the list length, so this >= gives the same result as the ==
		// in the static helpers.
		if (countComplete >= indexes.Length){
			isComplete = true;
		}
		return isComplete;
	}
	
	public void reset() {
		// Re-runs Start so the colours, lock state and complete mark reflect current progress.
		Start();
	}
	public static bool isDiffCompleted(int diffId) {
		int[] indexes = CourseMission.getDifficulty(diffId);
		int count =0;
		for (int i =0;i < indexes.Length ; i++) {
			if (CourseMission.list[indexes[i]].isCompleted){
				count++;
			}
		}
		if (count == indexes.Length){
			return true;
		}		
		return false;
	}
	
	/// <summary>
	/// Same test as isDiffCompleted, but against the daily completion flag.
	/// </summary>
	public static bool isDiffCompletedDaily(int diffId) {
		int[] indexes = CourseMission.getDifficulty(diffId);
		int count =0;
		for (int i =0;i < indexes.Length ; i++) {
			if (CourseMission.list[indexes[i]].isDailyCompleted){
				count++;
			}
		}
		if (count == indexes.Length){
			return true;
		}		
		return false;
	}
		
	
}
