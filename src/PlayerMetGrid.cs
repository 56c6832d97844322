/*
 * Fills a scrollable grid with one PlayerNode entry per name in StageMaster.playerMet, then resets
 * the scroll view and bar to the start.
 */
using UnityEngine;

public class PlayerMetGrid : MonoBehaviour {
	public GameObject Container;
	public UIGrid grid;

	public UIScrollView scrollview;
	public UIScrollBar bar;

	public void loadGrid(){
		// Populates only an empty grid, so repeat calls add no duplicates.
		if (StageMaster.playerMet != null && grid.GetChildList ().size == 0) {
			for (int i = 0; i < StageMaster.playerMet.Count; i++) {
				addPlayerNameToGrid(StageMaster.playerMet[i]);
			}
			scrollview.UpdatePosition ();
			bar.value = 0;
		} else {
			Debug.Log ("car add child,");
		}
	}
	void addPlayerNameToGrid(string name){
		GameObject node = Instantiate (Container);
		grid.AddChild (node.transform);
		node.GetComponent<PlayerNode> ().setPlayerNode (name);
		node.transform.localScale = Vector3.one;
	}
}
