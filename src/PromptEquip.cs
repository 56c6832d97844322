/*
 * Shows a popup for one tech item and mission. Init must run first so that the start button puts
 * that item in the first tech slot before loading the mission.
 */
using UnityEngine;

public class PromptEquip : MonoBehaviour {
	public CourseSelectHelper helper;
	public PopupPrompt prompt;
	public GameObject[] techIcons;
	public int techId = 0;
	public int missionId;

	
	public void Init(int id, int mId){
		techId = id;
		missionId = mId;
		prompt.onEnter();
		foreach (GameObject icon in techIcons){
			icon.SetActive(false);
		}
		techIcons[id].SetActive(true);
	}
	
	public void onStartBtn(){
        RaceInfo.tech[0] = techId;
		prompt.onExit();
		helper.onLoadMission(missionId);
	}
	
}
