/*
 * Loops one clip from BGClips, fading the volume in and out in FixedUpdate. It moves to the next
 * clip every 120 seconds, or when M is pressed. Y toggles a fade.
 */
using UnityEngine;

public class BGMPlayer : MonoBehaviour {

	public bool isInUi;

	public AudioClip[] BGClips;
	[HideInInspector]
	public int bgClipCursor;
	public AudioSource bgmSource;
	bool isFadingIn;
	bool isFadingOut;
	float maxVolume = .3f;
	float tempVolume;

	float timeCount = 120f;

	void Start () {
		bgClipCursor = Random.Range (0, BGClips.Length);
		bgmSource.volume = 0f;
		bgmSource.clip = BGClips[bgClipCursor];
		bgmSource.Play ();
		bgmSource.loop = true;
		fadeInSound ();

		// Set after fadeInSound, but the fade itself runs in FixedUpdate, so it already targets
		// 0.15.
		if (isInUi)
						maxVolume = .15f;
	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.Y)) {
			if(bgmSource.volume > 0)
				fadeOutSound();
			else
				fadeInSound();
		}

		if (Input.GetKeyDown (KeyCode.M))
						changeBGM ();
	}

	void FixedUpdate () {
		timeCount -= Time.deltaTime;
		if (timeCount <= 0)
						changeBGM ();

		// At 0.5 per second, a fade from 0 to 0.3 takes 0.6 s. Fade-in is checked first, so a
		// fade-out asked for mid fade-in starts only once it ends.
		if (isFadingIn) {
			bgmSource.volume += Time.deltaTime * .5f;
			if (bgmSource.volume >= maxVolume) {
				isFadingIn = false;
				bgmSource.volume = maxVolume;
			}
		} else if (isFadingOut) {
			bgmSource.volume -= Time.deltaTime * .5f;
			if (bgmSource.volume <= 0) {
				isFadingOut = false;
				bgmSource.volume = 0;
			}
		}
	}

	public void fadeInSound(){
		isFadingIn = true;
		isFadingOut = false;
	}

	public void fadeOutSound(){
		isFadingOut = true;
	}

	public void changeBGM(){
		bgClipCursor++;
		// Wraps to the first clip after the last one.
		if (bgClipCursor >= BGClips.Length)
						bgClipCursor = 0;

		bgmSource.Stop ();
		bgmSource.clip = BGClips[bgClipCursor];
		bgmSource.volume = 0f;
		fadeInSound ();
		bgmSource.Play ();

		timeCount = 120f;

	}

	public void muteVolume(){
		tempVolume = bgmSource.volume;
		bgmSource.volume = 0.1f;
	}

	public void resetVolume(){

		// Jumps straight to maxVolume, with no fade.
		bgmSource.volume = maxVolume;
	}
}
