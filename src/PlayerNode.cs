/*
 * Keeps one listed player name, shows it, and on click opens the reply panel in send mode for that
 * name.
 */
using UnityEngine;

public class PlayerNode : MonoBehaviour {
	string username;
	public UILabel nameTag;
	// Use this for initialization

	public void setPlayerNode(string _name){
		username = _name;
		nameTag.text = _name;
	}
	public void onMsgBtnClick(){
		Debug.Log ("on msg button click " + username);
		ReplyPan.instance.onEnter (username, "SEND");
	}
}
