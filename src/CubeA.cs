/*
 * Turns the object 5 degrees about the up axis on every physics step.
 */
using UnityEngine;

public class CubeA : MonoBehaviour {

	public float angle;
	void FixedUpdate () {
		this.transform.Rotate(Vector3.up, 5);
	}
}
