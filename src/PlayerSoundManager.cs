/*
 * Drives the local car's audio from PlayerCar's shared state. Start adds one AudioSource per sound
 * to this object, and starts the looping follow, nitro, turbo and rim sources at zero volume so
 * later code only fades their volume. Update computes engine and follow pitch and engine volume
 * into fields, and FixedUpdate applies them. FixedUpdate pushes most loops near silence while a
 * tutorial tip shows or the car is not ready or airborne. Public play methods fire one-shot
 * effects.
 */
using UnityEngine;

public class PlayerSoundManager : MonoBehaviour {

	public AudioClip turboSound;
	public AudioClip followSound;
	public AudioClip nitroSound;
	public AudioClip repairSound;
	public AudioClip rimScrapingSound;
	public AudioClip engineSound;
	public AudioClip spikeSound;
	public AudioClip chargeWeapnSound;
	public AudioClip mapExplosionSound;
	public AudioClip NucSound;
	public AudioClip NucInterrupt;
	public AudioClip Invincible;

	public float rimPitch = 1f;

	const float EngineVolumeLow = 0.05f;
	const float EngineVolumeNrm = 0.1f;

	AudioSource sourceTurbo;
	AudioSource sourceNitro;
	AudioSource sourceFollow;
	AudioSource sourceRepair;
	AudioSource sourceRim;
	AudioSource sourceEngine;
	AudioSource sourceSpikeActivate;
	AudioSource sourceChargeWeaponActivate;
	AudioSource sourceMapExplosion;
	AudioSource sourceNuc;
	AudioSource sourceInvincible;


	/// <summary>
	/// Follow pitch ramps between 0.2 and 2 while following; localCarspeedTrack holds last frame's
	/// speed so a slowdown can reset the ramp.
	/// </summary>
	private float followPitch = 0.2f;
	private float followPitchLow = 0.2f;
	private float followPitchHigh = 2f;
	private float localCarspeedTrack = 0f;

	/// <summary>
	/// Engine pitch target, set in Update and applied in FixedUpdate.
	/// </summary>
	private float enginePitch = 0.2f;
	public float enginePitchLow = 0.2f;
	public float enginePitchHigh = 2f;
	public float enginePitchMid = 1f;
	public float enginePitchMultiplier = 1f;

	public float engineVolume = 0.25f;
	/// <summary>
	/// Rev value seen on the previous Update; a drop below it snaps pitch to a fixed level.
	/// </summary>
	private float lastEngineRev = 0f;
	public bool stopEngine = false;

	public float engineLoopDelta = 0.4f;
	private float engineLoopTime = 0f;

	public const int clip_sideSlam = 0;
	public const int clip_hitBehind = 0;

	// Use this for initialization
	void Start () {
		sourceInvincible = gameObject.AddComponent<AudioSource>();
		sourceInvincible.playOnAwake = false;
		sourceInvincible.clip = Invincible;
		sourceInvincible.volume = 0.2f;
		sourceInvincible.loop = true;

		sourceNuc = gameObject.AddComponent<AudioSource>();
		sourceNuc.playOnAwake = false;
		sourceNuc.clip = NucSound;
		sourceNuc.volume = 1f;

		sourceMapExplosion = gameObject.AddComponent<AudioSource>();
		sourceMapExplosion.playOnAwake = false;
		sourceMapExplosion.clip = mapExplosionSound;
		sourceMapExplosion.volume = 0.5f;

		// Continuous loops start now at volume 0 so FixedUpdate can fade them without restarting
		// the clip.
		sourceFollow = gameObject.AddComponent<AudioSource>();
		sourceFollow.clip = followSound;
		sourceFollow.volume = 0f;
		sourceFollow.loop = true;
		sourceFollow.Play();

		sourceNitro = gameObject.AddComponent<AudioSource>();
		sourceNitro.clip = nitroSound;
		sourceNitro.volume = 0f;
		sourceNitro.loop = true;
		sourceNitro.Play();

		sourceTurbo = gameObject.AddComponent<AudioSource>();
		sourceTurbo.clip = turboSound;
		sourceTurbo.volume = 0f;
		sourceTurbo.loop = true;
		sourceTurbo.Play();

		sourceRepair = gameObject.AddComponent<AudioSource>();
		sourceRepair.clip = repairSound;
		sourceRepair.loop = false;

		sourceRim = gameObject.AddComponent<AudioSource>();
		sourceRim.clip = rimScrapingSound;
		sourceRim.volume = 0f;
		sourceRim.loop = true;
		sourceRim.Play();

		// Not started here; Update starts it once PlayerCar.instance exists.
		sourceEngine = gameObject.AddComponent< AudioSource>();
		sourceEngine.playOnAwake = false;
		sourceEngine.clip = engineSound;
		sourceEngine.volume = EngineVolumeNrm;
		sourceEngine.loop = true;

		sourceSpikeActivate = gameObject.AddComponent<AudioSource>();
		sourceSpikeActivate.playOnAwake = false;
		sourceSpikeActivate.clip = spikeSound;
		sourceSpikeActivate.volume = 1f;

		sourceChargeWeaponActivate = gameObject.AddComponent<AudioSource>();
		sourceChargeWeaponActivate.playOnAwake = false;
		sourceChargeWeaponActivate.clip = chargeWeapnSound;
		sourceChargeWeaponActivate.volume = 1f;
	}
	void Update(){
		if (PlayerCar.instance != null) {
			if (PlayerCar.state.isFollowing) {
				// Pitch climbs about 1 per second to followPitchHigh, e.g. 0.2 to 2 in roughly 1.8
				// s, and any speed drop since last frame resets it to 0.2.
				if (followPitch < followPitchHigh) {
					followPitch += Time.deltaTime;
				}

				if (localCarspeedTrack > PlayerCar.instance.getSpeed ()) {
					followPitch = followPitchLow;
				}

				localCarspeedTrack = PlayerCar.instance.getSpeed ();
			} else {
				// When not following, pitch falls five times as fast and is clamped at
				// followPitchLow.
				followPitch -= Time.deltaTime*5f;

				if(followPitch < followPitchLow){
					followPitch = followPitchLow;
				}
			}

			if (!sourceEngine.isPlaying) {
				sourceEngine.Play();
			}

			// Falling revs jump pitch to a fixed level: low pitch and low volume in the air, mid
			// pitch and normal volume on the ground.
			if (lastEngineRev > PlayerCar.instance.Rev) {

				if (!PlayerCar.state.isGrounded) {
					enginePitch = enginePitchLow;
					engineVolume = EngineVolumeLow;
				} else {
					enginePitch = enginePitchMid;
					engineVolume = EngineVolumeNrm;
				}


			} else {
					// Steady or rising revs raise pitch by deltaTime times enginePitchMultiplier
					// each frame until enginePitchHigh; airborne forces low pitch, and spikes hold
					// it around enginePitchMid.
					if (enginePitch < enginePitchHigh) {
						if (!sourceEngine.isPlaying) {
							sourceEngine.Play();
						}
						if (!PlayerCar.state.isGrounded) {
							enginePitch = enginePitchLow;
							engineVolume = EngineVolumeNrm;
						} else {
							if (PlayerCar.state.isSpiked) {

								if (enginePitch > enginePitchMid) {
									enginePitch = enginePitchMid;
								} else {
									enginePitch += Time.deltaTime * enginePitchMultiplier;
								}

								engineVolume = EngineVolumeNrm;
							} else {
								enginePitch += Time.deltaTime * enginePitchMultiplier;
								engineVolume = EngineVolumeNrm;
							}
						}
					}


			}

			lastEngineRev = PlayerCar.instance.Rev;
		}
	}
	/// <summary>
	/// Applies the targets at physics rate; follow, nitro and turbo loops fade in at 1 per second
	/// and out at 10 per second.
	/// </summary>
	void FixedUpdate(){
		if (PlayerCar.instance != null) {

			sourceEngine.pitch = enginePitch;


			if ((TutorialManager.instance != null &&  TutorialManager.instance.isShowingTipSlide()) || 
					(!PlayerCar.instance.isReadyToPlay || !PlayerCar.state.isGrounded)) {
	
				// Resetting the enginePitch field as well makes Update's ramp restart from 0.2
				// afterwards.
				enginePitch = 0.2f;
				engineVolume = EngineVolumeLow;
				sourceEngine.pitch = enginePitch;
				sourceEngine.volume = engineVolume;
				sourceFollow.volume = 0.001f;
				sourceNitro.volume = 0.001f;
				sourceTurbo.volume = 0.001f;

			} else {

				sourceEngine.volume = engineVolume;

				if (PlayerCar.state.isFollowing) {
					sourceFollow.pitch = followPitch;
					if (sourceFollow.volume < EngineVolumeNrm) {
						sourceFollow.volume += Time.deltaTime;
					}
				} else {
					if (sourceFollow.volume > 0f) {
						sourceFollow.pitch = followPitch;
						sourceFollow.volume -= Time.deltaTime * 10;
					}
				}
				// Nitro and turbo fade in toward 0.125; follow fades in only toward
				// EngineVolumeNrm.
				if (PlayerCar.state.isInNitro) {
					if (sourceNitro.volume < 0.125f) {
						sourceNitro.volume += Time.deltaTime;
					}
				} else {
					if (sourceNitro.volume > 0f) {
						sourceNitro.volume -= Time.deltaTime * 10;
					}
				}

				if (PlayerCar.state.isInTurbo) {
					if (sourceTurbo.volume < 0.125f) {
						sourceTurbo.volume += Time.deltaTime;
					}
				} else {
					if (sourceTurbo.volume > 0f) {
						sourceTurbo.volume -= Time.deltaTime * 10;
					}
				}

				// Spikes override the fades: boost loops are silenced, the engine is lowered and
				// rim scraping plays at rimPitch.
				if (PlayerCar.state.isSpiked) {

					sourceTurbo.volume = 0f;
					sourceNitro.volume = 0f;
					sourceFollow.volume = 0f;
					sourceEngine.volume = EngineVolumeLow;

					sourceRim.volume = 0.2f;
					sourceRim.pitch = rimPitch;
				} else {
					sourceRim.volume = 0f;

				}
			}
		}
	}
	/// <summary>
	/// Plays a random pooled impact clip from pool entries 58 to 62, since the int upper bound is
	/// exclusive; a null result from SpawnAudio is skipped.
	/// </summary>
	public void playHitBehind(){

		AudioSource audio = F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[Random.Range(58,63)], this.transform.position, null);
					
		if (audio != null) {
			audio.loop = false;
			audio.Play();
		}
	}

	public void playRepairSFX(){
		sourceRepair.Play();
	}

	public void playSpikeActive(){
		sourceSpikeActivate.Play();
	}

	public void playChargeWeaponActive(){
		sourceChargeWeaponActivate.Play();
	}

	public void playMapExplosion(){
		sourceMapExplosion.Play();
	}
	/// <summary>
	/// Calling again while the countdown still plays switches to the interrupt clip; otherwise the
	/// countdown clip restarts.
	/// </summary>
	public void playNucCountdown(){
		if (sourceNuc.isPlaying) {
			sourceNuc.Stop();
			sourceNuc.clip = NucInterrupt;
			sourceNuc.Play();
		} else {
			sourceNuc.clip = NucSound;
			sourceNuc.Play();
		}
	}
	/// <summary>
	/// FixedUpdate's next normal pass resets the engine volume and fades the other loops back.
	/// </summary>
	public void muteVolume(){
		sourceEngine.volume = 0.001f;
		sourceFollow.volume = 0.001f;
		sourceNitro.volume = 0.001f;
		sourceTurbo.volume = 0.001f;
	}
}
