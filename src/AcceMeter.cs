/*
 * Shows the player's speed, gear and rev needle each physics step. It fades a highlight in at 2
 * alpha per second while nitro or the follow boost is active, and out otherwise.
 */
using UnityEngine;

public class AcceMeter : MonoBehaviour {
	public UILabel mGearLabel;

	public UILabel mSpeedLabel;

	public Transform needleTrans;

	private int lastGear;
	private bool isDialingBack;
	public UISprite highLight;

	private void FixedUpdate(){
		if (PlayerCar.instance == null || PlayerCar.instance.gearList == null){
			return;
		}
		var currentGear = PlayerCar.instance.getGear();
		// A gear change makes the needle ease toward the new angle instead of jumping, covering
		// deltaTime times 12 of the gap each step (0.24 at a 0.02 step) until within 2 degrees.
		if (lastGear != currentGear){
			lastGear = currentGear;
			isDialingBack = true;
		}
		mSpeedLabel.text = ((int)PlayerCar.instance.milePerHour) + string.Empty;
		mGearLabel.text = "G" + (currentGear + 1);
		if (isDialingBack){
			dialBack(PlayerCar.instance.Rev);
		}else{
			rotateNeedleTo(PlayerCar.instance.Rev);
		}
		if (PlayerCar.state.isInNitro || PlayerCar.state.followBoost > 1f){
			if (highLight.alpha < 1f){
				highLight.alpha += Time.deltaTime * 2f;
			}
		}else if (highLight.alpha > 0f){
			highLight.alpha -= Time.deltaTime * 2f;
		}
	}

	/// <summary>
	/// The angle is 217.18 minus 25.2225 per rev unit: 217.18 at 0 and about 15.4 at 8.
	/// </summary>
	public void rotateNeedleTo(float rpm){
		needleTrans.rotation = Quaternion.Euler(0f, 0f, ((-25.2225f * rpm) + 217.18f) );
	}

	public void dialBack(float rpm){
		var currentAngle = needleTrans.rotation.eulerAngles.z;
		var targetAngle = (-25.2225f * rpm) + 217.18f;
		var easedAngle = Mathf.Lerp(currentAngle, targetAngle, Time.deltaTime * 12f);
		needleTrans.rotation = Quaternion.Euler(0f, 0f, easedAngle);
		if (Mathf.Abs(easedAngle - targetAngle) < 2f){
			isDialingBack = false;
		}
	}
}
