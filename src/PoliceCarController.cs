/*
 * Caches the player car's transform on Awake and reports this car's z offset from it; a positive
 * value means this car is ahead.
 */
using UnityEngine;

public class PoliceCarController : MonoBehaviour {

	public PoliceCarV2 action;

	private float deltaDis = 0;

	private Transform playerTrans;
	// Use this for initialization
	void Awake () {
		playerTrans = PlayerCar.instance.transform;

	}
	public float getDeltaDistance(){
		deltaDis = this.transform.position.z - playerTrans.position.z;
		return deltaDis;
	}
}
