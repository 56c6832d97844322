/*
 * Spins the object around local Y at rotateRate degrees per second.
 */
using UnityEngine;

public class RotateSelf : MonoBehaviour
{
	public float rotateRate = 30f;

	void FixedUpdate()
	{
		transform.Rotate(0f, Time.deltaTime*rotateRate, 0f);
	}
	
}
