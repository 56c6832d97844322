/*
 * A difficulty panel. On entry, if the static flgReloadGrids flag was raised, onEnter clears it,
 * resets each MissionCategory in the grid and makes the mission grid rebuild on its next load.
 * FixedUpdate switches labelNote between two hints every 10 seconds.
 */
using UnityEngine;

public class DifficultySelect : MonoBehaviour {
	public UIGrid grid;
	public UILabel labelNote;
	public CourseMissionGrid missionGrid;
	/// <summary>
	/// toggle starts true, so the first switch after 10 seconds shows the daily refresh hint.
	/// </summary>
	float cooldown = 10f;
	bool toggle = true;

	public static bool flgReloadGrids = false;

	public void onEnter(){
		this.gameObject.SetActive(true);
		if(flgReloadGrids){
			flgReloadGrids = false;
			resetGrid();
			missionGrid.reloadGrid();
		}
	}

	public void onExit(){
		this.gameObject.SetActive(false);
	}

	public void FixedUpdate(){
		cooldown -= Time.deltaTime;
		if(cooldown < 0){
			cooldown = 10f;
			toggle = !toggle;
			if(toggle){
				labelNote.text = "Complete all missions in a difficulty to unlock the next diffculty level.";
			}
			else{
				labelNote.text = "Missions will be refreshed at the end of each day.";
			}
		}
	}
	
	public void resetGrid(){
		BetterList<Transform> listContainers = grid.GetChildList();
		foreach(Transform container in listContainers){
			MissionCategory category = container.GetComponent<MissionCategory>();
			if(category != null){
				category.reset();
			}
		}
	}
}
