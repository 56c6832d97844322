/*
 * Fills an NGUI grid with one MissionNode per mission, either every mission flagged to be shown or
 * only the missions of one difficulty, and shows or hides the scroll view's parent around it. The
 * per-difficulty load skips all work when that difficulty is already loaded, and reloadGrid clears
 * this cache so the next onEnterMissionSelect rebuilds. ItemBgWidth is a shared static kept at the
 * parent panel's width minus 150, on every physics step and after each load.
 */
using UnityEngine;

public class CourseMissionGrid : MonoBehaviour {
	public GameObject Container;
	public UIGrid grid;
	public UIScrollView scrollview;
	public UIScrollBar bar;
	public CourseSelectHelper helper;
	/// <summary>
	/// -1 matches no difficulty id, so the first load always runs.
	/// </summary>
	private int loadedDiff = -1;

	public static float ItemBgWidth = 900;

	void FixedUpdate(){
		ItemBgWidth = transform.parent.GetComponent<UIPanel>().width - 150;
	}

	private void loadGrid(){
		// clear grid
		BetterList<Transform> listContainers = grid.GetChildList();
		for(int i=0; i<listContainers.size; i++){
			// Unity's Destroy is deferred to the end of the frame, so the old children still exist
			// while the new items are added.
			Destroy(listContainers[i].gameObject);
		}
		
		// add each mission lv
		for(int i=0; i<CourseMission.list.Length; i++){
			if(CourseMission.list[i].isTobeShown){
				addItemToGrid(CourseMission.list[i]);
			}
		}

		ItemBgWidth = transform.parent.GetComponent<UIPanel>().width - 150;
		scrollview.UpdatePosition();
		bar.value = 0;
	}

	private void loadGrid(int diffId){
		if(loadedDiff == diffId){
			return ;
		}
		loadedDiff = diffId;
		// clear grid
		BetterList<Transform> listContainers = grid.GetChildList();
		for(int i=0; i<listContainers.size; i++){
			Destroy(listContainers[i].gameObject);
		}

		// add each mission lv
		int[] missions = CourseMission.getDifficulty(diffId);
		// Missions are added from last to first.
		for(int i=missions.Length-1; i>=0; i--){
			addItemToGrid(CourseMission.list[missions[i]]);
		}

		ItemBgWidth = transform.parent.GetComponent<UIPanel>().width - 150;
		scrollview.UpdatePosition();
		bar.value = 0;
		grid.Reposition();
	}

	private void addItemToGrid(CourseMission mission){
		GameObject container = (GameObject)Instantiate(Container);
		// The scale is reset to one after parenting, so the new item keeps unit scale under the
		// grid.
		grid.AddChild(container.transform, 0);
		container.GetComponent<MissionNode>().setItem(mission);
		container.transform.localScale = Vector3.one;
	}

	public void onEnterMissionSelect(int diffLv){
		scrollview.transform.parent.gameObject.SetActive(true);
		loadGrid(diffLv);
	}

	public void onExit(){
		scrollview.transform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only clears the cache; the rebuild happens on the next loadGrid call.
	/// </summary>
	public void reloadGrid(){
		loadedDiff = -1;
	}
}
