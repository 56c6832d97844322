using UnityEngine;

/// <summary>
/// Menu sounds. The number-counting tick loops while a CP or score counter counts up.
/// </summary>
public class UISfx : MonoBehaviour {

	public static UISfx instance;

	public AudioClip numberCountingClip;

	private AudioSource sourceNumCounting;

	void Awake() {
		instance = this;
		sourceNumCounting = gameObject.AddComponent<AudioSource>();
		sourceNumCounting.playOnAwake = false;
		sourceNumCounting.loop = true;
	}

	public bool isPlayingNumCounting() {
		return sourceNumCounting.isPlaying;
	}

	public void playNumberCounting() {
		sourceNumCounting.clip = numberCountingClip;
		sourceNumCounting.Play();
	}

	public void stopNumberCounting() {
		sourceNumCounting.Stop();
	}
}
