/*
 * Plays gear-shift sounds for the player car. When the reported gear changes to a value below 6, a
 * one-shot change clip starts. Once that clip ends, Update swaps in a looping clip for the gear.
 * Gears 0–2 have no loop clip, so after their change clip ends Update logs a message every frame.
 */
using UnityEngine;

public class GearSFX : MonoBehaviour {
	public AudioClip[] listGearSFX;
	private AudioSource audio;
	/// <summary>
	/// Starts at -1 so that any other first gear reading below 6 counts as a change.
	/// </summary>
	private int SFXGear = -1;

	// Use this for initialization
	void Awake () {
		audio = GetComponent<AudioSource>();
	}
	
	private void FixedUpdate() {
		if (PlayerCar.instance == null) {
			return;
		}

		int currentCarGear = PlayerCar.instance.getGear();
		if (currentCarGear != SFXGear && currentCarGear < 6) {
			SFXGear = currentCarGear;
			audio.Stop();
			audio.clip = getGearChange(SFXGear);
			audio.loop = false;
			audio.Play();
		}
	}

	private void Update() {
		if (!audio.isPlaying) {
			AudioClip loop = getGearLoop(SFXGear);
			if (loop == null) {
				Debug.Log("loop clip is null");
				return;
			}

			audio.clip = loop;
			audio.loop = true;
			audio.Play();
		}
	}

	/// <summary>
	/// Change clips are at indices 0–3, 5 and 7, between the loop clips. For example, gear 4 plays
	/// index 5 and then loops index 6.
	/// </summary>
	private AudioClip getGearChange(int currentGear) {
		switch (currentGear) {
		case 0:
			return listGearSFX[0];
		case 1:
			return listGearSFX[1];
		case 2:
			return listGearSFX[2];
		case 3:
			return listGearSFX[3];
		case 4:
			return listGearSFX[5];
		case 5:
			return listGearSFX[7];
		default:
			return null;
		}
	}

	private AudioClip getGearLoop(int currentGear) {
		switch (currentGear) {
		case 3:
			return listGearSFX[4];
		case 4:
			return listGearSFX[6];
		case 5:
			return listGearSFX[8];
		default:
			return null;
		}
	}
}
