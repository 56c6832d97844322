/*
 * Shows one loading tip at a time in rotation. The cursor is saved through SaveDataManager, so
 * each showing, even in a later session, moves on to the next tip.
 */
using UnityEngine;

public class LoadingTip : MonoBehaviour {

	private int tipCursor = 2;
	
	string[] listTips = {
		"KEEP AN EYE ON THE MINI-MAP TO LOOKOUT FOR ITEMS.",
		"REMEMBER TO BACKUP GAMEDATA IN THE SETTINGS MENU.",
		"REMEMBER TO ALWAYS RESTOCK YOUR ASSAULT TECHS.",
		"STAY BEHIND OTHER CARS TO GAIN SPEED BOOST.",
		"KEEP AN EYE OUT FOR RARE DIAMOND THAT SPAWNS ON TRACK.",
		"USE CHARGE TO RAM THRUGH LANDMINE AND MULTIPLAY MAPBOMB.",
		"MASTER CHARGE ATTACK, AND IT WILL MAKE YOU A UNSTOPABLE FORCE ON A RACE.",
		"KEEP TRACK OF THE HELICOPTER'S SHADOW, USE IT AS A CUE TO DODGE LANDMINES.",
		"RANK MATCH IS A GREAT WAY TO WIN CP AND DIAMOND... IF YOU HAVE THE SKILL."
	};
	
	void Awake () {
		// Takes up the rotation where it was last saved.
		tipCursor = SaveDataManager.getLoadingTipCursor ();
	}
	
	public void displayTip () {
		UILabel label = GetComponent<UILabel>();
		GetComponent<UILabel>().alpha = 0;
		
		// A saved cursor past the end of the list restarts at the first tip.
		if (tipCursor >= listTips.Length) {
			tipCursor = 0;
		}
		label.text = listTips [tipCursor];
		// Advances and wraps the cursor, then saves it for the next call.
		tipCursor++;
		if (tipCursor >= listTips.Length) {
			tipCursor = 0;
		}
		SaveDataManager.saveLoadingTipCursor (tipCursor);
	}
}
