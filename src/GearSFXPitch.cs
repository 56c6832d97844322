/*
 * Runs one looping engine sound for the player car and ties its pitch and clip to the gear. When
 * the gear changes to a value below 6, Update sets the pitch from list_pitch and picks the
 * roaring, acceleration or nitro clip. upGear and downGear move a separate cursor through
 * list_pitch, kept within its ends.
 */
using UnityEngine;

public class GearSFXPitch : MonoBehaviour {
	public float[] list_pitch;  //0=idol, 1=1st, 2=2nd, 3=3rd, 4=4th, 5=5th, 6=Nitro, 7=R
	public AudioClip[] listGearSFX; // 0=roaing, 1=acceleration, 2=Nitro
	private AudioSource audio;
	/// <summary>
	/// gearCursor starts at 0, separate from SFXGear.
	/// </summary>
	private int gearCursor,SFXGear = -1;

	void Start () {
		audio = GetComponent<AudioSource>();
		audio.clip = listGearSFX[0];
		audio.loop = true;
		audio.Play();
		audio.pitch = list_pitch[0];
	}
	
	void Update() {
		if (PlayerCar.instance == null) {
			return;
		}

		int currentCarGear = PlayerCar.instance.getGear();
		if (currentCarGear != SFXGear && currentCarGear < 6) {
			SFXGear = currentCarGear;
			audio.pitch = list_pitch[currentCarGear];
			AudioClip newClip = getAudioClip();

			// Gears 0–1 share a clip, and so do gears 2–4. A shift inside one of these groups
			// changes only the pitch and does not restart the sound.
			if (audio.clip!=newClip)
			{
				audio.Stop();
				audio.clip = newClip;
				audio.loop = true;
				audio.Play();
			}
		}
	}

	private AudioClip getAudioClip(){
		switch (SFXGear) {
		case 0:
			return listGearSFX[0];
		case 1:
			return listGearSFX[0];
		case 2:
			return listGearSFX[1];
		case 3:
			return listGearSFX[1];
		case 4:
			return listGearSFX[1];
		case 5:
			return listGearSFX[2];
		case 6:
			return listGearSFX[2];
		default:
			return null;
		}
	}
	public void upGear() {
		// If the cursor goes past the last index, it is set back to that index and the pitch stays
		// as it was.
		if ((++gearCursor)<list_pitch.Length) {
			audio.pitch = list_pitch[gearCursor];
		} else {
			gearCursor = list_pitch.Length - 1;
		}
	}
	
	public void downGear() {
		if ((--gearCursor)>=0) {
			audio.pitch = list_pitch[gearCursor];
		} else {
			gearCursor = 0;
		}
	}
}
