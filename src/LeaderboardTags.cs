using UnityEngine;

public class LeaderboardTags : MonoBehaviour {

	public const int idPvpAlltime = 0;
	public const int idPvpDaily = 1;
	
	public const int idCarwreck = 2;
	public const int idDisance = 3;

	public UISprite [] tag;
	public UISprite [] tagHighlighted;
	public UISprite [] text;
	public UILabel [] labelText;

	int currentID = -1;

	public void changeTag(int id){
		currentID = id;

		Debug.Log ("change tag " + id);
		foreach (UISprite list in tag) {
			list.alpha = 1;
		}
		foreach (UISprite list in tagHighlighted) {
			list.alpha = 0;
		}
		foreach (UISprite list in text) {
			list.color = Color.gray;
		}
		foreach (UILabel list in labelText) {
			list.color = Color.gray;
		}
		
		
		tag [id].alpha = 0;
		tagHighlighted[id].alpha = 1;
		if (text.Length > 0) {
			text[id].color = Color.white;
		}
		if (labelText.Length > 0) {
			labelText[id].color = Color.white;
		}
		
	}

	public int getID(){
		return currentID;
	}



}
