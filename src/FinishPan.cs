/*
 * Sets a panel's label text and fades the panel by swapping the alpha tween's range before
 * replaying it.
 */
using UnityEngine;

public class FinishPan : MonoBehaviour {

	public UIPlayTween playTween;
	public TweenAlpha alpha;
	public UILabel labelText;

	public void setText(string tx)
	{
		labelText.text = tx;
	}

	public void fadeIn () {
		alpha.from = 0f;
		alpha.to = 1f;
		playTween.Play(true);
	}

	public void fadeOut(){
		alpha.from = 1f;
		alpha.to = 0f;
		playTween.Play(true);
	}
}
