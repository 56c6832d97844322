using UnityEngine;

/// <summary>
/// Settings of one in-race tip slide, read by TutorialManager.showNextTip: the seconds before the
/// next slide once this one is closed, and whether the race stops while it shows.
/// </summary>
public class IngameTipNode : MonoBehaviour {
	public float cooldownTime = 5f;
	public bool doFreezeScreen = true;
}
