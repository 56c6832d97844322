/*
 * Shows the difficulty unlock popup with one {S} per level and the icon of the car tied to that
 * level, then logs an analytics event.
 */
using UnityEngine;

public class PromptDifficulty : MonoBehaviour {
	public GoogleAnalyticsV3 GA3;
	public UILabel labelStars;
	public UILabel labelcarUnlock;
	public PopupPrompt prompt;
	public GameObject[] carIcons;

	public void Init(int diff){
		prompt.onEnter();
		string stars = string.Empty;
		for (int i =0;i<diff;i++){
			stars += "{S}";
		}
		labelStars.text = stars;

		foreach (GameObject carIcon in carIcons){
			carIcon.SetActive(false);
		}

		if (diff>=2){
			// Difficulty 3 shows carIcons[1]. Difficulty 0 or 1 shows no icon and hides the unlock
			// label.
			carIcons[diff-2].SetActive(true);
			labelcarUnlock.alpha=1;
		}else{
			labelcarUnlock.alpha=0;
		}
		
		GA3.LogEvent("Difficulty Unlock",(diff)+" star","Platform "+PlatformInfo.currentPlatform.ToString(),1);
	}
}
