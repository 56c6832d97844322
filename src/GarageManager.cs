/*
 * Opens and closes the garage screen and remembers where it was entered from, so leaving returns
 * there. Each public entry sets a return code and a return pane, then enterGarage shows the
 * current car's stats and model and plays the opening tween forward. onExit reads the stored code
 * to choose the next screen, while onExit_NoFollowup only closes.
 */
using UnityEngine;

public class GarageManager : MonoBehaviour {
	public GameObject labelUsername;
	public StatsPanel statsPan;
	/// <summary>
	/// Return route for onExit: values below 2 reopen backTo, and 2 hands control to cHelper.
	/// </summary>
	private int backToId;
	public SinglePlayerPane backTo;
	public SinglePlayerPane singlePlayerPan;
	public CourseSelectHelper cHelper;

	public void onEnter() { // single player
		backToId = 0;
		backTo = singlePlayerPan;
		enterGarage();
	}

	public void onEtnerMulti() {
		backToId = 1;
		backTo = MultiplayerPan.instance.playCarSelect;
		enterGarage();
	}

	public void onEtnerDiff() {
		backToId = 2;
		backTo = MultiplayerPan.instance.playCarSelect;
		enterGarage();
	}

	public void onEtnerMultiInvite() {
		backToId = 1;
		backTo = MultiplayerPan.instance.playCarSelect_invite;
		enterGarage();
	}

	private void enterGarage() {
		NaviInfo.isInGarage = true;
		gameObject.SetActive(true);
		TutorialManager.instance.onEnterGarage();
		statsPan.resetStats(CarInfo.currentCar);
		NaviInfo.previousUIScreen = NaviInfo.UISCREEN_GARAGE;
		UICarModel.instance.loadModel(CarInfo.currentCar);
		// The direction is set before Play so that every entry plays the tween forward.
		GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
		GetComponent<UIPlayTween>().Play(true);
		labelUsername.SetActive(false);
	}

	public void onExit() {
		NaviInfo.isInGarage = false;
		// With code 2, backTo is set but not used, because this branch needs a code below 2.
		if (backTo != null && backToId < 2) {
			backTo.onSinglePlayerEnter();
		}
		else if (backToId == 2) {
			cHelper.onEnter();
		}

		labelUsername.SetActive(true);
		gameObject.SetActive(false);
	}

	public void onExit_NoFollowup() {
		NaviInfo.isInGarage = false;
		labelUsername.SetActive(true);
		gameObject.SetActive(false);
	}
}
