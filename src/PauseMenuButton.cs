/*
 * Runs the pause menu buttons. It plays the menu tween forward or backward, slides a highlight to
 * the pressed button, and resumes or quits the race; on mobile it hides the key binding button.
 */
using UnityEngine;
 
public class PauseMenuButton : MonoBehaviour
{	
	public UISprite highlight;
	public UIPlayTween highlightPlayTween;
	public TweenPosition highlightTweenpos; 
	public UIPlayTween playPauseMenu;
	
	public GameObject btnKeybinding;
	public GameObject btnQuit;
	
	public UILabel labelMissionGoal;
	static public string goalDescr = string.Empty;
	
	void Start()
	{
		// goalDescr is static, so it must be set before this Start runs.
		labelMissionGoal.text = goalDescr;
		
		if(PlatformInfo.currentPlatform == PlatformInfo.Platform.android ||
		   PlatformInfo.currentPlatform == PlatformInfo.Platform.ios)
		{
			btnKeybinding.SetActive(false);
			// The quit button moves into the freed spot.
			btnQuit.transform.localPosition = new Vector3(0f, -190f, 0f);
		}
	}
		
	public void onResumeBtnClickStart()
	{
		// The highlight tweens from where it is now to this button's position.
		highlightTweenpos.from = highlightTweenpos.transform.localPosition;
		highlightTweenpos.to = transform.localPosition;
	
		highlightPlayTween.Play(true);
		playPauseMenu.Play(true);
	}
	
	public void onResumeBtn()
	{
		gameObject.SetActive(false);
		Time.timeScale = 1;
	}
		
	public void onQuitBtn()
	{
		// Quitting a multiplayer race counts and saves as a ranked loss.
		if (StageMaster.current.isMultiplayer)
		{
			RaceInfo.rankedLoss++;
			SaveDataManager.saveWinLossRatio();
		}
		// Time scale is set back to 1 before cleanup and scene loading.
		Time.timeScale = 1;
		
		StageMaster.current.cleanUp();
		
		CourseMission mission = CourseMission.getCurrentMission();
		// Survival, pvp and pve return to mode select; every other rule returns to mission select.
		if (mission.currentGameRule == CourseMission.GameRule.Survival || 
			mission.currentGameRule == CourseMission.GameRule.pvp ||
			mission.currentGameRule == CourseMission.GameRule.pve)
		{
			NaviInfo.nextScreen = NaviInfo.UISCREEN_MODESELECT;
		}else
		{
			NaviInfo.nextScreen = NaviInfo.UISCREEN_MISSIONSELECT;
		}
		Application.LoadLevel("TitleScreen");
		
	}	
	
	
	public void enterPauseMenu()
	{
		playPauseMenu.playDirection = AnimationOrTween.Direction.Forward;
		playPauseMenu.Play(true);
	}
		
		
	public void exitPauseMenu()
	{
		playPauseMenu.playDirection = AnimationOrTween.Direction.Reverse;
		playPauseMenu.Play(true);
	}	
}
