using UnityEngine;

/// <summary>
/// Lane changes of a traffic or police car between the five lanes x = -6, -3, 0, 3 and 6, eased in
/// and out at one second per lane. The car's own Update calls getUpdated, which moves only x; the
/// ray casters decide the turns. AI racers and the player use AI_CarTurn.
/// </summary>
public class CarTurn : MonoBehaviour {
	private const float laneWidth = 3f;
	private const float maxX = 6f;
	private const float secondsPerUnit = 1f / laneWidth;

	private bool isTurning;
	private float t;
	private float turnTime;
	private float startX;
	private float endX;

	void OnEnable() {
		// A pooled car comes back on a new lane; a turn cut off by its wreck must not go on.
		resetTurning();
	}

	public void turnLeft() {
		startTurn(-1);
	}

	public void turnRight() {
		startTurn(1);
	}

	/// <summary>
	/// dir -1 is left (toward -x), 1 right. A turn already under way goes one lane further that way,
	/// or back the other way. Past the outer lanes nothing happens.
	/// </summary>
	public void startTurn(int dir) {
		float lane = isTurning ? endX : Mathf.Round(transform.position.x / laneWidth) * laneWidth;
		float target = lane + dir * laneWidth;
		if (target < -maxX || target > maxX) {
			return;
		}
		startX = transform.position.x;
		endX = target;
		turnTime = Mathf.Abs(endX - startX) * secondsPerUnit;
		t = 0;
		isTurning = true;
	}

	public void getUpdated() {
		if (!isTurning) {
			return;
		}
		t += Time.deltaTime / turnTime;
		if (t >= 1) {
			t = 1;
			isTurning = false;
		}
		float x = EaseCurves.easeInOutQuad(startX, endX, t);
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
		// The car points into the turn, up to 10 degrees at the middle of a one-lane change.
		float slope = (t < 0.5f ? t * 2 : (1 - t) * 2) * (endX - startX);
		transform.rotation = Quaternion.Euler(0, slope * (10f / laneWidth), 0);

		if (!isTurning) {
			Car car = GetComponent<Car>();
			if (car != null) {
				car.currentLane = (int)endX;
			}
			// The RayCaster or PoliceRayCaster below looks ahead again.
			gameObject.BroadcastMessage("onTurnComplete", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void resetTurning() {
		isTurning = false;
		t = 0;
		startX = endX = transform.position.x;
	}
}
