/*
 * Opens a popup by replaying its alpha and position tweens from the start, and closes it by
 * deactivating it. The rating button records the rating as done before opening the store link.
 */
using UnityEngine;

public class PopupPrompt : MonoBehaviour {
	public UILabel title;
	public UILabel descr;

	public void onExit(){
		gameObject.SetActive(false);
	}

	public void onEnter(){
		gameObject.SetActive(true);

		// The popup starts fully transparent so that the alpha tween fades it in from nothing.
		GetComponent<UIWidget>().alpha = 0;

		TweenAlpha alpha = GetComponent<TweenAlpha>();
		TweenPosition pos = GetComponent<TweenPosition>();
		alpha.ResetToBeginning();
		alpha.PlayForward();

		pos.ResetToBeginning();
		pos.PlayForward();
	}

	public void onEnterWithTitleChange(string mTitle, string mDescr){
		title.text = mTitle;
		descr.text = mDescr;
		onEnter();
	}

	public void onRatingBtn(){
        onExit();
        SaveDataManager.saveBool(SaveDataManager.KEY_PROMPT_RATING, true);
        Application.OpenURL(Queries.playerstoreMarketLink);
    }
}
