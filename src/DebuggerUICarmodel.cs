/*
 * Writes NaviInfo's single-player flag, garage flag and popup count to the attached UILabel on
 * every physics step.
 */
using UnityEngine;

public class DebuggerUICarmodel : MonoBehaviour {
	private UILabel label;
	// Use this for initialization
	void Start () {
		label = this.GetComponent<UILabel>();
	}
	
	void FixedUpdate () {
		string s = "is in singleplayer "+ NaviInfo.isInSinglePlayer;
		s+="\nis in garage"+NaviInfo.isInGarage;
		s+="\npopup count"+NaviInfo.popUpCount;
		label.text = s;
	}
}
