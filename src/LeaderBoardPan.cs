/*
 * Opens and closes the leaderboard popup. A guest gets an error and a register prompt instead.
 * Otherwise the panel fades in, NaviInfo.popUpCount goes up and LeaderGrid loads its board.
 */
using UnityEngine;

public class LeaderBoardPan : MonoBehaviour {


	public LeaderGrid leaderGrid;
	public PanelEnter titlePane;

	bool isFromTitle;

	public PopupPrompt promptRegister;


	public void OnEnterFromTitle()
	{
		OnEnter ();
		// OnEnter clears this flag, so it has to be set after the call for OnExit to reopen the
		// title pane.
		isFromTitle = true;
	}

	public void OnEnter()
	{
		if (UserInfo.isGuest()) 
		{
			TutorialManager.instance.onErrorMessage("NEED A REGISTERED ACCOUNT SEE LEADERBOARD.");
			promptRegister.onEnter();
			return;
		}
		NaviInfo.popUpCount++;
		GetComponent<UIPanel> ().alpha = 0;
		gameObject.SetActive (true);
		GetComponent<UIPlayTween> ().playDirection = AnimationOrTween.Direction.Forward;
		GetComponent<UIPlayTween> ().Play (true);
		leaderGrid.onEnterLeaderboard ();
		isFromTitle = false;


	}
	public void OnExit()
	{
		NaviInfo.popUpCount--;
		gameObject.SetActive (false);
		if (isFromTitle) {
			titlePane.onEnter();
		}
	}
}
