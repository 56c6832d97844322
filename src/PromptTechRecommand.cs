/*
 * Shows two recommended tech icons for a mission. Starting writes both ids into the two tech slots
 * and saves them, while cancelling leaves the slots unchanged. Both paths close the course
 * selection and open single player.
 */
using UnityEngine;

public class PromptTechRecommand : MonoBehaviour {
    public CourseSelectHelper helper;
    public PopupPrompt prompt;
    public GameObject[] techIcons0;
    public GameObject[] techIcons1;
	public int id0 , id1;
	public int missionId;

	
	public void Init(int mId0, int mId1, string descr ,  int mMissionId){
		prompt.onEnter();

		foreach (GameObject icon in techIcons0){
			icon.SetActive(false);
		}
		foreach (GameObject icon in techIcons1){
			icon.SetActive(false);
		}
		missionId = mMissionId;
		id0 = mId0;
		id1 = mId1;
		// The ids index the icon arrays directly, so they must be within both arrays' bounds.
		techIcons0[mId0].SetActive(true);
		techIcons1[mId1].SetActive(true);
	}

    public void onCancelBtn() {
        prompt.onExit();
        helper.singlePane.onSinglePlayerEnter();
        helper.onExit();
    }

	public void onStartBtn(){
        RaceInfo.tech[0] = id0;
		RaceInfo.tech[1] = id1;
		SaveDataManager.saveSelectedTech();
		prompt.onExit();
		helper.singlePane.onSinglePlayerEnter();
		helper.onExit();
	}
}
