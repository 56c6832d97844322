/*
 * Marks the selected leaderboard tab. changeTag resets every tab to its plain sprite and gray
 * text, then lights the given index. The id constants double as array indices.
 */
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
		foreach (UISprite sprite in tag) {
			sprite.alpha = 1;
		}
		foreach (UISprite sprite in tagHighlighted) {
			sprite.alpha = 0;
		}
		foreach (UISprite sprite in text) {
			sprite.color = Color.gray;
		}
		foreach (UILabel label in labelText) {
			label.color = Color.gray;
		}
		
		
		tag [id].alpha = 0;
		tagHighlighted[id].alpha = 1;
		// The text arrays may be empty. tag and tagHighlighted must hold the id.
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
