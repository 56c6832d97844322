/*
 * On a hit from behind, sets a random integer velocity (sideways -5 to 4, forward 40 to 69) and
 * then adds an explosion push from a point just behind and left of the body.
 */
using UnityEngine;

public class Crash : MonoBehaviour {
	public void getHitBehind() {
		this.transform.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-5,5), 0, Random.Range (40,70));
		this.transform.GetComponent<Rigidbody>().AddExplosionForce(500, new Vector3(this.transform.position.x-.2f, 0f, this.transform.position.z-.5f),500);
	}
}
