/*
 * Sets the world rotation to the fixed Euler angles every frame, cancelling any rotation inherited
 * from a parent.
 */
using UnityEngine;

public class MaintainRotation : MonoBehaviour {

	public Vector3 rotation;
	
	void Update () {
	
		transform.rotation = Quaternion.Euler (rotation);
	}
}
