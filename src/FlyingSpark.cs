/*
 * Runs a particle effect whose emission is cut off by a timed coroutine, which Start launches
 * automatically with a half-second delay.
 */
using UnityEngine;
using System.Collections;

public class FlyingSpark : MonoBehaviour {

	ParticleSystem effect;

	void Awake()
	{
		effect = GetComponent<ParticleSystem>();
	}

	void Start()
	{
		turnOffInSec(0.5f);
	}

	public void turnON()
	{
		effect.emissionRate = 300;
	}

	public void turnOffInSec(float t)
	{
		StartCoroutine(deactivate(t));
	}

	IEnumerator deactivate(float time)
	{
		yield return new WaitForSeconds(time);
		effect.emissionRate = 0;
		// The 2-second delay lets particles already emitted finish before the object is removed.
		Destroy(gameObject, 2);
	}
}
