/*
 * Tests sound effects: M replays the bomb particle effect with the selected clip and N advances
 * the clip index. The public methods spawn a mine or a shock wave, each with the clip on a new
 * audio object.
 */
using UnityEngine;

public class SFXTester : MonoBehaviour {

	public AudioClip[] listClip;
	public int currentClip=0;
	public GameObject mine;
	public GameObject audioPrefab;
	public ParticleSystem bombEffect;

	void Start () {
	
	}
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.M))
		{
			bombEffect.Stop();
			bombEffect.Play();
			GetComponent<AudioSource>().clip= listClip[currentClip];
			GetComponent<AudioSource>().Play();
		}
		if(Input.GetKeyDown(KeyCode.N))
		{
			changeClip();
		}
	}
	
	public void instantiateMine()
	{
		// Both objects appear at the world origin, and the mine's own Destroy method is called at
		// once.
		GameObject newMine=(GameObject)Instantiate(mine, Vector3.zero, Quaternion.identity);
		GameObject newAudio=(GameObject)Instantiate(audioPrefab, Vector3.zero, Quaternion.identity);
		newMine.GetComponent<Mine>().Destroy();
		
		newAudio.GetComponent<AudioSource>().clip= listClip[currentClip];
		newAudio.GetComponent<AudioSource>().Play();
	}

	public void playShockWave()
	{
		PlayerCar.instance.onShockButtonClick();
		
		GameObject newAudio=(GameObject)Instantiate(audioPrefab, Vector3.zero, Quaternion.identity);
		
		newAudio.GetComponent<AudioSource>().clip= listClip[currentClip];
		newAudio.GetComponent<AudioSource>().Play();
	}
	
	public void changeClip()
	{
		// Wraps to 0 after the last clip; with 3 clips the index runs 0, 1, 2, 0.
		if(++currentClip >= listClip.Length)
		{
			currentClip=0;
		}
	}
	
	public void PlayCurrentClip()
	{
		GetComponent<AudioSource>().clip= listClip[currentClip];
		GetComponent<AudioSource>().Play();
	}

	
}
