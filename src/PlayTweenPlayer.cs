using UnityEngine;

/// <summary>
/// Shows and hides a panel with the UIPlayTween on its object: forward to show, reverse to hide.
/// Hiding leaves the object active; the tween's own setting or the caller switches it off.
/// </summary>
public class PlayTweenPlayer : MonoBehaviour {

	public void onEnter() {
		gameObject.SetActive(true);
		play(AnimationOrTween.Direction.Forward);
	}

	public void onExit() {
		play(AnimationOrTween.Direction.Reverse);
	}

	private void play(AnimationOrTween.Direction direction) {
		UIPlayTween playTween = GetComponent<UIPlayTween>();
		playTween.playDirection = direction;
		playTween.Play(true);
	}
}
