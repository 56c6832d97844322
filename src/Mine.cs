/*
 * A dropped mine. It falls at 10 units per second until it rests at height 0.3. Every 10 seconds
 * it removes itself once the player is more than 20 units past it. Destroy() plays the explosion
 * and sound, then removes the mine.
 */
using UnityEngine;
using System.Collections;

public class Mine : MonoBehaviour {
	
	public GameObject explosionEffect;

	Vector3 fallSpeed = new Vector3(0, -10, 0);
	// Use this for initialization
	void Start () {
	
		StartCoroutine (checkToDestroy ());
	}
	IEnumerator checkToDestroy() {
		
		yield return new WaitForSeconds (10);
		// Reschedules itself each time, so the check repeats every 10 seconds until the mine is
		// gone.
		if (RaceInfo.playerPos > transform.position.z + 20) {
			Destroy (this.gameObject);
		} else
			StartCoroutine (checkToDestroy ());
	}
	void FixedUpdate () {
		if (transform.position.y > 0.3f)
			transform.Translate(fallSpeed * Time.deltaTime);
		else 
			transform.position = new Vector3(transform.position.x, 0.3f, transform.position.z);
	}
	
	public void Destroy() {
		explosionEffect.SetActive(true);
		// The effect is unparented so it survives the mine's removal; Unity destroys the object at
		// frame end, so the lines after still run.
		explosionEffect.transform.parent = null;
		Destroy(this.gameObject);
		
		AudioSource n_audio = F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[51], this.transform.position, null);
		n_audio.volume = 1f;
		n_audio.Play();
		
	}
}
