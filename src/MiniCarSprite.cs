/*
 * A hit-points change makes the alpha tween run for 2 seconds; FixedUpdate counts the time down
 * and switches the tween off.
 */
using UnityEngine;

public class MiniCarSprite : MonoBehaviour {

	public TweenAlpha ta;
	float coolDown=0f;
	void FixedUpdate () {
		coolDown-=Time.deltaTime;
		if (coolDown <=0)
			ta.enabled=false;	
	}

	public void onHpChange() {
		ta.enabled=true;
		coolDown=2f;
	}

}
