/*
 * Follows the car along z, 20 units behind, at x 0.
 */
using UnityEngine;

public class NpcCamera : MonoBehaviour {
	public Transform carToFollow;

	void Start () {
	
	}
	

	void Update () {
		transform.position = new Vector3(0, transform.position.y, carToFollow.position.z - 20);
	}
}
