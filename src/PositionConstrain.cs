/*
 * Each frame places this object at the target's x, and at the target's y and z plus the offset's y
 * and z; the offset's x is ignored.
 */
using UnityEngine;

public class PositionConstrain : MonoBehaviour {
	public Vector3 position;
	public Transform target;
	// Update is called once per frame
	void Update () {
		
		transform.position = new Vector3(target.position.x,
		                                 target.position.y+position.y,
		                                 target.position.z+position.z);
	}
}
