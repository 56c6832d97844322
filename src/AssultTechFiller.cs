/*
 * Chains fill animations: playSelf runs this filler's tween forward, and playNext starts the next
 * filler only when the parent button's fillTo reaches that filler's number.
 */
using UnityEngine;

public class AssultTechFiller : MonoBehaviour {

	public AssultTechFiller next;
	public AssultTechFiller previous;

	public int fillerNumber;

	private UIPlayTween pTween;
	private AssultTechButtonV2 button;

	void Awake(){
		pTween = GetComponent<UIPlayTween>();
		// The parent object must carry the button, since playNext reads fillTo from it.
		button = transform.parent.GetComponent<AssultTechButtonV2>();
	}

	public void playNext(){
		if(next != null && button.fillTo >= next.fillerNumber){
			next.playSelf();
		}
	}

	public void playSelf(){
		pTween.playDirection = AnimationOrTween.Direction.Forward;
		pTween.Play(true);
	}

	public UIPlayTween getPTween(){
		return pTween;
	}

}
