/*
 * Shows or hides this object and adjusts NaviInfo.popUpCount, so each onEnter call must be paired
 * with an onExit call.
 */
using UnityEngine;

public class PopupPanel : MonoBehaviour {
	
	
	public void onEnter(){
        NaviInfo.popUpCount++;
            gameObject.SetActive(true);
	}

	public void onExit(){
        NaviInfo.popUpCount--;
            gameObject.SetActive(false);
    }
}
