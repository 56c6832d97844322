/*
 * Pushes the obstacle down on start and destroys it after 15 seconds; on touching a collider named
 * Player, it throws itself up and forward.
 */
using UnityEngine;
using System.Collections;

public class DropObstacle : MonoBehaviour {

	IEnumerator Start(){
		// Apply a force to this cube's rigidbody:
		GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, -1000, 0));
		yield return new WaitForSeconds (15);
		Destroy (this.gameObject);
	}
	
	void OnCollisionEnter (Collision c){
		print ("entered");
		if (c.collider.name.Equals("Player")) {
			GetComponent<Rigidbody>().AddForce(new Vector3(0,1000,3000));
			print ("hit");
		}
	}
}
