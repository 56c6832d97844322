/*
 * Removes this object `lifetime` seconds after Awake, two seconds by default.
 */
using UnityEngine;
public class Destroy : MonoBehaviour {
	public float lifetime = 2.0f;
	void Awake(){
		Destroy(gameObject, lifetime);
	}
		
}
