/*
 * Runs a chain of tutorial tips. Each tip sets TutorialManager.isShowingUITip and fades in from
 * alpha 0. Closing a tip clears the flag and opens nextTip.
 */
using UnityEngine;

public class UITip : MonoBehaviour
{
	public UITip nextTip;

	public void onEnter()
	{
		TutorialManager.isShowingUITip = true;
		gameObject.SetActive(true);
		GetComponent<UIWidget>().alpha = 0f;
		TweenAlpha tween = GetComponent<TweenAlpha>();
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	public void onExit()
	{
		TutorialManager.isShowingUITip = false;
		gameObject.SetActive(false);
		if (nextTip != null)
		{
			nextTip.onEnter();
		}
	}

	public void onEnter(string key)
	{
		// Stores true under the given key before the tip is shown.
		SaveDataManager.saveBool(key, true);
		onEnter();
	}
}
