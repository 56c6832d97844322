/*
 * Runs one racing car that travels along the z axis: Start builds its AI_CarState, loads the car
 * model, builds a seven-gear speed table and initialises the sibling turn, raycast, HP, sound and
 * driver components that share that state. While grounded, Update moves the transform directly by
 * the current speed; while a physics launch has the car airborne, Update instead keeps the shadow
 * under it. FixedUpdate runs down the timers for turbo, invincibility, spikes, charge, airborne
 * time and stun recovery. Most hit handlers check immunity first, then the shield, then hit points
 * and stun, and several weapon handlers also send a Photon RPC.
 */
using UnityEngine;
using System.Collections;

public class AI_Player : MonoBehaviour
{
	/// <summary>
	/// If left empty, Start replaces it with RushUtil.getRandomName() before building the state,
	/// and the game object is then renamed to state.username.
	/// </summary>
	public string predefineName;
	/// <summary>
	/// When true, Update keeps the car still and only copies its position into state.pos.
	/// </summary>
	public bool isForTesting;

	/// <summary>
	/// Used only when myStat is null. Start turns each of these into an AI_Tech and adds a repair
	/// tech.
	/// </summary>
	public int weapon0;
	public int weapon1;
	public int weapon2;

	/// <summary>
	/// Index into CarInfo.listCars and PlayerCar.playerCarAddress, used when myStat is null.
	/// </summary>
	public int carid;
	public static AI_CarState myState;
	public bool isMoving = true;
	/// <summary>
	/// Static, so every instance writes it in Update and it holds the value from whichever car
	/// updated last.
	/// </summary>
	public static float posz;
	/// <summary>
	/// When set, Start takes stats, model id and techs from this object instead of carid and the
	/// weapon fields.
	/// </summary>
	public AI_StatObject myStat;

	//car stats
	private int hp;
	/// <summary>
	/// Set by initCarStats. The factors 1.60934 and 3.6 are the mile-to-kilometre and km/h-to-m/s
	/// ratios, so a converted top speed of 100 becomes about 44.7.
	/// </summary>
	public float maxSpeed;
	/// <summary>
	/// Normal speed cap in accelerate; turbo and invincibility bypass it.
	/// </summary>
	public float currentMaxSpeed;
	/// <summary>
	/// Seven entries built by initCarStats; the gear field indexes into it.
	/// </summary>
	private BetterList<PlayerCar.Gear> gearList;
	/// <summary>
	/// Filled by onShieldButtonClick and drained by damageShield.
	/// </summary>
	private float shieldHP;
	/// <summary>
	/// Start replaces this with the sibling AI_CarHP component and initialises it with hp.
	/// </summary>
	public AI_CarHP carHp = new AI_CarHP();

	//system
	private int gear;

	//component
	AI_SfxManager sfxManager;
	public AI_Nitro nitro;
	public AI_CarState state;
	public AI_RayCaster raycaster;
	AI_CarTurn carTurn;
	public Animator anim;
	public DamageManager dmgManager;

	public GameObject carEffect;
	public AI_ParticleController fXController;
	public GameObject hitSpark;
	public ParticleSystem spikeActiveParticle;
	public RocketLauncher rocketLauncher;

	//gun
	public GameObject BackGun;
	public GameObject MainGun;
	public Transform shadow;
	public F3DFXController f3dController;
	public Transform[] mainGunMuzzle;
	public Transform[] backGunMuzzle;
	public ParticleSystem[] ShellMainGun;
	public ParticleSystem[] ShellBackGun;
	public TargetFollower[] backGunFollowers;
	public GameObject repairAffect;

	//cooldown
	float spikeCooldown;
	/// <summary>
	/// Set to 4 by onTurboButtonClick; FixedUpdate clears isInTurbo once it reaches zero.
	/// </summary>
	float turboCooldown;
	/// <summary>
	/// Set by setInvinceableCooldown.
	/// </summary>
	float invinceableCooldown;

	float chargeCooldown;
	/// <summary>
	/// Set to 3 by sendFlying and counted down only while airborne.
	/// </summary>
	float flyingCooldown;

	//cam
	public CarCamera cam;

	//constraints
	RigidbodyConstraints constrain_default;

	int deltaPosDuringExplosion;

	float stunMeter;

	/// <summary>
	/// How long isInCharge and chargeBoost last after onChargeWeapon.
	/// </summary>
	float chargeDurationCountDown;
	/// <summary>
	/// Minimum gap of 5 seconds between charge activations.
	/// </summary>
	float chargeActivationCooldown;

	/// <summary>
	/// Cached in Start; null when the object has no PhotonView, which skips the RPCs guarded by it.
	/// </summary>
	PhotonView photonView;

	//shockwave
	public GameObject shockAffect;

	public WeaponLauncher launcher;

	/// <summary>
	/// Set in Start when a PhotoCarInit is present. It is cleared before the rank RPCs are sent, so
	/// the finish RPC and the wreck RPC in onDestroy go out at most once, and never both.
	/// </summary>
	public bool isInPvpRace;

	/// <summary>
	/// Advances every timed effect once per physics step; inside FixedUpdate, Time.deltaTime
	/// returns the fixed timestep. A flag is cleared only when its timer runs out, so re-arming a
	/// timer extends the effect.
	/// </summary>
	void FixedUpdate ()
	{
		//turbo check
		turboCooldown -= Time.deltaTime;
		if (turboCooldown <= 0) 
		{
			state.isInTurbo = false;
		}

		// If the car is still airborne when the 3 seconds set by sendFlying run out, it is put
		// back on the road at its current z.
		if (!state.isGrounded) 
		{
			flyingCooldown -= Time.deltaTime;
			if (flyingCooldown <= 0)
			{
				resetPlayerPosition (transform.position);
			}
		}
		invinceableCooldown -= Time.deltaTime;
		if (invinceableCooldown <= 0) 
		{
			state.isInvinceable = false;
		}

		// Unlike the other timers, this one stops decreasing at zero, and isSpiked is cleared on
		// every step while it is not positive.
		if (spikeCooldown > 0) {
			spikeCooldown -= Time.deltaTime;
		} else {
			state.isSpiked = false;
		}

		// Resetting chargeBoost to 0 removes the extra term that accelerate adds to the speed.
		chargeDurationCountDown -= Time.deltaTime;
		chargeActivationCooldown -= Time.deltaTime;
		if (chargeDurationCountDown <= 0) 
		{
			state.chargeBoost = 0;
			state.isInCharge = false;
		}


		// Crossing the course length reports this car as top rank to all clients and destroys it
		// after 4 seconds.
		if (isInPvpRace) {
			if (transform.position.z > RaceInfo.currentCourseLength) {
				isInPvpRace = false;
				PhotonMain.instance.photonView.RPC("inputeRankTop", PhotonTargets.All, new object[]{gameObject.name});
				StartCoroutine(onDestroy(4));
			}
		}

		// dealStun sets stunCooldown to 2. After 2 seconds without a new stun, the meter refills
		// at 10% of its maximum per second, so an empty meter is full after about 10 seconds; the
		// last step can overshoot the maximum slightly.
		state.stunCooldown -= Time.deltaTime;
		if (state.stunCooldown < 0) 
		{
			if (state.stunMeterCurrent < state.stunMeterMax) 
			{
				state.stunMeterCurrent += Time.deltaTime * state.stunMeterMax * 0.1f;
			}
		}
	}

	/// <summary>
	/// Does nothing for a dead car. Otherwise it sets the car level at x 0 and y 0 at the given z,
	/// with zero speed and first gear.
	/// </summary>
	void resetPlayerPosition(Vector3 pos)
	{
		if (state.isDead) 
		{
			return;
		}

		// Restores the shadow offset and full opacity that Update changed while the car was
		// airborne.
		shadow.localPosition = new Vector3 (0.12f,0.1f,0f);
		shadow.GetComponent<Renderer> ().material.SetColor ("_Color", new Color (1f, 1f, 1f, 1f));

		carTurn.resetTurn (0);
		transform.position = new Vector3 (0, 0, pos.z);
		transform.rotation = Quaternion.identity;
		state.currentSpeed = 0;
		gear = 0;
		// Undoes the RigidbodyConstraints.None set by sendFlying, so Update's direct position
		// writes drive the car again.
		GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
		state.isGrounded = true;
	}

	/// <summary>
	/// Turbo on car id 3, invincibility and charge make the car immune; damageShield(0) takes
	/// nothing off but still plays the shield hit and, if shieldHP is already at or below zero,
	/// clears isShielded. A shield absorbs 50; otherwise HP is lost and the car is launched.
	/// </summary>
	public void onLandmine ()
	{
		if ((state.id == 3 && state.isInTurbo) || state.isInvinceable || state.isInCharge) 
		{
			damageShield (0);
		} 
		else
		{
			if (state.isShielded)
			{
				damageShield (50);
				return;
			}
			else
			{
				// Uses the global CarInfo.selectedCar, not this car's state.id. With a multiplier
				// of 1.5 there is a 60% chance of 19.5 damage with no launch; otherwise the car
				// takes 37.5 damage and is launched.
				if (CarInfo.selectedCar == 8)
				{
					damageShield (0);
					if (Random.value < 0.6f)
					{
						carHp.decreaseHP (13 * StageMaster.current.npcDamageMultiplier, string.Empty);
						return;
					}
				}
				carHp.decreaseHP (25 * StageMaster.current.npcDamageMultiplier, string.Empty);
				sendFlying();
			}
		}
	}

	/// <summary>
	/// Turns the car into a free rigidbody for up to 3 seconds, after which FixedUpdate resets it
	/// if it has not landed.
	/// </summary>
	public void sendFlying()
	{
		flyingCooldown = 3;
		stunMeter = 10;

		state.isGrounded = false;
		state.isSpiked = false;
		GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		float launchSpeed = state.currentSpeed;
		// Random.Range with ints excludes the upper bound, so the sideways speed is a whole number
		// from -5 to 4, and the forward speed equals the speed before the hit.
		GetComponent<Rigidbody> ().velocity = new Vector3 (Random.Range(-5,5), 0, state.currentSpeed);
		state.currentSpeed = 0;
		// The explosion point lies below and slightly behind the car, which pushes it up and
		// forward within a radius of 20.
		GetComponent<Rigidbody> ().AddExplosionForce (30000f, new Vector3 (transform.position.x - 0.2f, -2f, transform.position.z - 0.5f), 20f);

		if (GetComponent<PhotonView> () != null) 
		{
			// Sends the speed captured before it was zeroed.
			GetComponent<PhotonView> ().RPC ("onSendFlying", PhotonTargets.All, launchSpeed);
		}
	}

	/// <summary>
	/// Invincibility and charge give immunity. When CarInfo.selectedCar is 2, a shield takes 20,
	/// otherwise the car loses 15 HP with no slowdown or spike state. Otherwise turbo on car id 3
	/// gives immunity, a shield takes 30, and an unshielded car is slowed, loses 30 HP and is
	/// spiked for 5 seconds.
	/// </summary>
	public void onSpikes ()
	{
		if (state.isInvinceable || state.isInCharge) 
		{
			damageShield (0);
			return;
		}

		if (CarInfo.selectedCar == 2)
		{
			if (state.isShielded)
			{
				damageShield (20);
				return;
			}

			carHp.decreaseHP (15, string.Empty);

		}
		else if (state.id == 3 && state.isInTurbo) 
		{
			damageShield (0);
		}
		else
		{
			if (state.isShielded) 
			{
				damageShield (30);
				return;
			}
			else
			{
				// After the cap, resetGear picks the gear that matches the lowered speed so that
				// accelerate does not use a gear above it.
				if (state.currentSpeed > 60)
				{
					state.currentSpeed = 60;
					resetGear ();
				}

				sfxManager.playSpikeActive ();
				// Stopping first restarts the particle effect even if it is still playing.
				spikeActiveParticle.Stop ();
				spikeActiveParticle.Play ();

				carHp.decreaseHP (30, string.Empty);
				state.isSpiked = true;
				spikeCooldown = 5;
			}
		}

	}

	/// <summary>
	/// The shield only absorbs damage; overflow is not passed on to HP. With 40 shield left, a
	/// 50-point landmine leaves -10, and the shield drops with no HP loss.
	/// </summary>
	public void damageShield(float damage)
	{		
		Debug.Log ("shield hit" + damage + "/" + shieldHP);
		shieldHP -= damage;

		dmgManager.playShieldHit ();

		if (shieldHP <= 0)
		{
			state.isShielded = false;
		}
	}

	void Update ()
	{
		if (isForTesting) 
		{
			isMoving = false;
			state.pos = transform.position;
			return;
		} 
		else 
		{
			// Forward motion waits for PlayerCar.instance.isReadyToPlay.
			isMoving = PlayerCar.instance.isReadyToPlay;
		}

		if (state.isGrounded) 
		{
			accelerate ();
			float newZ = 0;
			// Speed is scaled by 0.9 per frame: at a speed of 30 and a 0.02-second frame, the car
			// moves 0.54 units.
			float distance = Time.deltaTime * state.currentSpeed * 0.9f;

			// The raycaster sees the distance for this frame before the car is moved.
			raycaster.checkForObstacle (distance);

			float x =carTurn.executeTurn(true);

			newZ = transform.position.z + distance;
			// When not moving, the turn still sets x but z stays put, and accelerate holds the
			// speed at 20.
			if (isMoving) {				
				transform.position = new Vector3 (x, 0, newZ);
			} else {
				transform.position = new Vector3 (x, 0, transform.position.z);
			}

			shadow.localRotation = Quaternion.Euler (0, 0, 0);
		} 
		else
		{
			// The airborne shadow stays at y 0.1 below the car and fades with height: alpha is 1 -
			// 0.1 * y, so at 5 units it is 0.5 and at 10 it reaches 0.
			shadow.position = new Vector3 (transform.position.x + 0.12f, 0.1f, transform.position.z);
			shadow.rotation = Quaternion.Euler (-90, transform.rotation.eulerAngles.y, 0);
			float alpha = -0.1f * transform.position.y + 1f;
			shadow.GetComponent<Renderer> ().material.SetColor ("_Color", new Color (1f, 1f, 1f, alpha));
		}
		state.pos = transform.position;

		posz = state.pos.z + 80; //in pvp maxlength

		// The camera is driven only when one is set and it is not following the first car.
		if (cam && !cam.followFirstCar)
		{
			cam.onUpdate (state, transform.position);
		}
	}

	/// <summary>
	/// If the speed is at or above every gear's maxKM, the gear stays unchanged.
	/// </summary>
	public void setSpeed(float s)
	{
		state.currentSpeed = s;
		for (int i = 0; i < gearList.size; i++)
		{
			if (state.currentSpeed < gearList[i].maxKM)
			{
				jumpToGear (i);
				return;
			}
		}
	}

	void jumpToGear (int g)
	{
		gear = g;
	}

	/// <summary>
	/// Runs before movement in Update.
	/// </summary>
	void accelerate ()
	{
		// Before the race may start, speed is pinned at 20 and nothing else runs.
		if (!isMoving) 
		{
			state.currentSpeed = 20;
			return;
		}

		// Spikes cancel nitro and cap speed at 40 for as long as isSpiked lasts.
		if (state.isSpiked) 
		{
			state.isInNitro = false;
			if (state.currentSpeed > 40) 
			{
				state.currentSpeed = 40;
			}
		}
		// Nitro multiplies gear acceleration by 4 for car id 0, by 3 for id 10, and by 2 for any
		// other car.
		if (state.isInNitro) {
			if (state.id == 0) {
				state.nitroBoost = 4f;
			} else if (state.id == 10) {
				state.nitroBoost = 3f;
			} else {
				state.nitroBoost = 2;
			}
		} else {
			state.nitroBoost = 1;
		}

		float speedCap = currentMaxSpeed;
		// Invincibility and turbo add a fixed rate per second (15, or state.turboSpeed) plus
		// chargeBoost, ignore the gear table, nitro and followBoost, and have no effective cap.
		if (state.isInvinceable) 
		{
			speedCap = 9999;
			state.currentSpeed += Time.deltaTime * 15 + state.chargeBoost*Time.deltaTime;
		} 
		else if (state.isInTurbo) 
		{
			speedCap = 9999;
			state.currentSpeed += Time.deltaTime * state.turboSpeed + state.chargeBoost*Time.deltaTime;
		}
		else
		{			
			if (state.isInvinceable) 
			{
				speedCap = 9999;
			} 
			else if (state.followBoost > 1 || state.isFollowing_fake)
			{
				speedCap = maxSpeed * 1.2f;
			}
			// Below the cap, speed gains dt * (acceKM * nitroBoost * followBoost + chargeBoost);
			// above it, speed drops by 10 per second instead of snapping down, for example after a
			// follow boost ends.
			if (state.currentSpeed < speedCap) 
			{
				state.currentSpeed += Time.deltaTime * gearList [gear].acceKM * state.nitroBoost * state.followBoost + state.chargeBoost*Time.deltaTime;

			} 
			else
			{
				state.currentSpeed -= Time.deltaTime * 10;
			}
		}

		// Moves up at most one gear per frame.
		if (state.currentSpeed >= gearList [gear].maxKM) {
			gear++;
		}

		// Records the highest speed reached in the global CarInfo.maxSpeedAchieved.
		if (state.currentSpeed > CarInfo.maxSpeedAchieved) 
		{
			CarInfo.maxSpeedAchieved = state.currentSpeed;
		}
	}

	void changeGear (int s)
	{
		if (s == 1) {
			gear++;
		}
	}

	/// <summary>
	/// Uses the same selection as setSpeed without changing the speed.
	/// </summary>
	void resetGear ()
	{
		for (int i = 0; i < gearList.size; i++)
		{
			if (state.currentSpeed < gearList [i].maxKM) {
				gear = i;
				return;
			} 
		}
	}

	/// <summary>
	/// Refused while airborne or within 5 seconds of the last charge; false tells the caller
	/// nothing happened. During the charge, immunity holds and accelerate adds 10 speed per second:
	/// +5 over 0.5 seconds, or +10 over 1 second for car id 2.
	/// </summary>
	public bool onChargeWeapon()
	{
		if (!state.isGrounded || chargeActivationCooldown > 0)
			return false;

		chargeActivationCooldown = 5;
		state.chargeBoost = 10;
		state.isInCharge = true;
		if (state.id == 2) 
		{
			chargeDurationCountDown = 1;
		} 
		else 
		{
			chargeDurationCountDown = 0.5f;
		}
		sfxManager.playChargeWeaponActive ();
		return true;
	}

	/// <summary>
	/// Order matters: state must exist before the raycaster, initCarStats and loadPlayerModel use
	/// it; initCarStats sets hp before carHp.init; and loadPlayerModel sets anim before carTurn
	/// receives it.
	/// </summary>
	void Start ()
	{
		if (predefineName.Equals(string.Empty))
		{
			predefineName = RushUtil.getRandomName ();
		}
		state = new AI_CarState (this, predefineName, hitSpark);
		state.pos = transform.position;
		gameObject.name = state.username;
		// Both back-gun followers are anchored to this car.
		backGunFollowers [0].myTransform = transform;
		backGunFollowers [1].myTransform = transform;
		raycaster = GetComponent<AI_RayCaster> ();
		raycaster.init (state);

		if (myStat != null) 
		{			
			initCarStats (myStat);
			loadPlayerModel (myStat.id);
			state.id = myStat.id;
			state.registerTech (myStat.tech);
		} 
		else 
		{
			// The first tech uses techCarriable_Multiplayer[3], the others [4]; the repair tech is
			// always added.
			initCarStats (CarInfo.listCars [carid]);
			loadPlayerModel (carid);
			state.id = carid;
			state.registerTech (new AI_Tech[]{
				new AI_Tech (weapon0, RaceInfo.techCarriable_Multiplayer[3], this),
				new AI_Tech (weapon1, RaceInfo.techCarriable_Multiplayer[4], this),
				new AI_Tech (weapon2, RaceInfo.techCarriable_Multiplayer[4], this),
				new AI_Tech (RaceInfo.KEY_REPAIR, RaceInfo.techCarriable_Multiplayer[4], this),
			});
		}

		carTurn = GetComponent<AI_CarTurn> ();
		carTurn.init (state);
		carTurn.anim = anim;

		carHp = GetComponent<AI_CarHP> ();
		carHp.init (state, hp);
		sfxManager = GetComponent<AI_SfxManager> ();
		GetComponent<AI_Driver> ().init (state, myStat);
			
		//register for spec cam

		TrackMeter_Multiplayer.instance.addMiniCar (transform,state);
		StageMaster.current.registerAIPlayer (state);

		photonView = GetComponent<PhotonView> ();

		if (GetComponent<PhotoCarInit> () != null) 
		{
			GetComponent<PhotoCarInit> ().init (state);
			isInPvpRace = true;
		}

		// Gun objects are shown only when the state reports an equipped weapon, checked after the
		// techs are registered.
		if (state.equippedBackgun != null)
			BackGun.SetActive (true);
		else
			BackGun.SetActive (false);
	
		if (state.equippedMaingun != null)
			MainGun.SetActive (true);
		else
			MainGun.SetActive (false);

		if (state.equippedRocket != null)
			rocketLauncher.gameObject.SetActive (true);
		else
			rocketLauncher.gameObject.SetActive (false);
	}

	/// <summary>
	/// Also sets up stun and tech power on the state and nitro from the converted stat. In every
	/// gear, the third Gear argument is a fixed base times the converted accel, so doubling that
	/// stat doubles acceleration.
	/// </summary>
	public void initCarStats (CarStats stat)
	{
		state.setupStunAndTechPower (stat);

		hp = stat.getConvertedHp ();
		maxSpeed = stat.getConvertedTopSpeed () * 1.60934f / 3.6f;
		currentMaxSpeed = maxSpeed;
		float accel = stat.getConvertedAccel ();
		gearList = new BetterList<PlayerCar.Gear> ();
		gearList.Add (new PlayerCar.Gear (0,16.09f, 11.7756f * accel, 0, 4.375f));
		gearList.Add (new PlayerCar.Gear (0,30.846f, 10.7943f * accel, 0, 8.25f));
		gearList.Add (new PlayerCar.Gear (0,43.363f, 7.663f * accel, 0, 11.625f));
		gearList.Add (new PlayerCar.Gear (0,53.645f, 5.608f * accel, 0, 14.875f));
		gearList.Add (new PlayerCar.Gear (0,68.844f, 3.562f * accel, 0, 18.625f));
		gearList.Add (new PlayerCar.Gear (0,83.596f, 2.293f * accel, 0, 22.857f));
		gearList.Add (new PlayerCar.Gear (0,500, 0.745f * accel, 0, 27.143f));

		nitro = GetComponent<AI_Nitro> ();
		nitro.setUp (stat.getConvertedNitro (), state);
	}

	/// <summary>
	/// Same as the CarStats version, except that top speed is converted with the static CarStats
	/// helpers and given an extra 1.25 factor, so the same raw figure yields a 25% higher cap.
	/// </summary>
	public void initCarStats (AI_StatObject stat)
	{
		state.setupStunAndTechPower (stat);

		hp = CarStats.ConvertHp (stat.health);
		maxSpeed = CarStats.ConvertSpeed (stat.topspeed) * 1.60934f / 3.6f * 1.25f;
		currentMaxSpeed = maxSpeed;
		float accel = CarStats.ConvertAccel (stat.accel);
		gearList = new BetterList<PlayerCar.Gear> ();
		gearList.Add (new PlayerCar.Gear (0, 16.09f, 11.7756f * accel, 0, 4.375f));
		gearList.Add (new PlayerCar.Gear (0, 30.846f, 10.7943f * accel, 0, 8.25f));
		gearList.Add (new PlayerCar.Gear (0, 43.363f, 7.663f * accel, 0, 11.625f));
		gearList.Add (new PlayerCar.Gear (0, 53.645f, 5.608f * accel, 0, 14.875f));
		gearList.Add (new PlayerCar.Gear (0, 68.844f, 3.562f * accel, 0, 18.625f));
		gearList.Add (new PlayerCar.Gear (0, 83.596f, 2.293f * accel, 0, 22.857f));
		gearList.Add (new PlayerCar.Gear (0, 500, 0.745f * accel, 0, 27.143f));

		nitro = GetComponent<AI_Nitro> ();
		nitro.setUp (CarStats.ConvertNitro (stat.nitro), state);
	}

	public void loadPlayerModel (int car)
	{
		// Loads the prefab path for this car id from PlayerCar.playerCarAddress and parents the
		// model to this object.
		GameObject playerCar = (GameObject)Instantiate (Resources.Load (PlayerCar.playerCarAddress [car]), transform.position, Quaternion.identity);
		playerCar.transform.parent = transform;

		anim = playerCar.GetComponent<Animator> ();
		dmgManager = playerCar.GetComponent<DamageManager> ();

		Vector3 effectPos = new Vector3 (transform.position.x, transform.position.y + 0.7502167f, transform.position.z + 0.08813105f);
		GameObject fx = (GameObject)Instantiate (carEffect, effectPos, Quaternion.identity);
		// The effect is fixed at an offset from the car and then follows the model's bone_main.
		fx.transform.parent = RushUtil.findChildWithName (playerCar.transform, "bone_main").transform ;
		fXController = fx.GetComponent<AI_ParticleController>();
		fXController.init (state);
		fXController.enabled = true;
		// Routes damageShield's hit effect to this model's shield effect.
		dmgManager.shieldFlash = fXController.shieldHit;

		Transform boneBase = null;
		// Only direct children are searched; if several are named bone_base, the last one wins. If
		// none is found, guns, rocket launcher and shadow keep their parents.
		for (int i = 0; i < playerCar.transform.childCount;i++)
		{
			if (playerCar.transform.GetChild (i).name.Equals ("bone_base")) 
			{
				boneBase = playerCar.transform.GetChild (i);
			}
		}
		if (boneBase != null)
		{
			BackGun.transform.parent = boneBase;
			MainGun.transform.parent =  boneBase;
			rocketLauncher.transform.parent = boneBase;
			shadow.transform.parent = boneBase;
		}
	}

	/// <summary>
	/// Hits everything within a radius of 24 and dispatches by tag: traffic cars, police,
	/// roadblocks, helicopters and other registered racers each get their own hit call.
	/// </summary>
	public void onShockButtonClick()
	{
		int poliNo = 0;
		int heliNo = 0;

		shockAffect.SetActive (true);
		shockAffect.GetComponent<ParticleSystem> ().Stop ();
		shockAffect.GetComponent<ParticleSystem> ().Play ();

		// Plays pooled audio item 55 only if the pool returned a source.
		AudioSource spawnAudio = F3DPool.instance.SpawnAudio (F3DPool.instance.audioPoolItems [55], transform.position, null);

		if (spawnAudio) {
			spawnAudio.Play ();
		}

		bool flg_flyingCar = false;
		Collider[] hitColliders = Physics.OverlapSphere (transform.position, 24f);
		foreach(Collider hitCollider in hitColliders)
		{
			if (hitCollider.GetComponent<Collider>().gameObject.tag.Equals("car"))
			{
				Car car = hitCollider.GetComponent<Collider> ().transform.parent.GetComponent<Car> ();
				if (car != null) {
					car.hitByShockWave ();
				}
			}
			if (hitCollider.GetComponent<Collider>().gameObject.tag.Equals("police")) 
			{
				poliNo++;
				PoliceCarV2 p = hitCollider.GetComponent<Collider> ().transform.parent.GetComponent<PoliceCarV2> ();
				if (p != null) {
					p.onWreck ();
				}
			}
			if (hitCollider.GetComponent<Collider>().gameObject.tag.Equals("CarBlock")) 
			{
				poliNo++;
				Roadblock roadblock = hitCollider.transform.GetComponent<Roadblock> ();
				if (roadblock != null) {
					roadblock.hitFromBehind ();
				}
			}
			if (hitCollider.GetComponent<Collider>().gameObject.tag.Equals("Enemy")) 
			{
				heliNo++;
				Helicopter heli = hitCollider.transform.GetComponent<Helicopter> ();
				if (heli != null) {
					heli.getHit ();
				}
			}

			// Another racer is found by matching the collider's parent to a registered ownerTrans;
			// this car itself is skipped, and the damage and stun come from this car's state.
			if (hitCollider.GetComponent<Collider>().gameObject.tag.Equals("Player")) 
			{
				GameObject playerObj = hitCollider.GetComponent<Collider> ().transform.parent.gameObject;
				for (int i = 0; i < StageMaster.current.listAIPlayer.Count; i++) 
				{
					if (StageMaster.current.listAIPlayer[i].ownerTrans == playerObj.transform) 
					{
						if (StageMaster.current.listAIPlayer[i].ownerTrans != transform)
						{
							StageMaster.current.listAIPlayer[i].takeDamageShockwave (gameObject.name, state.dmgShock, state.stunShock);
						}
					}
				}
			}
		}	

		if (photonView != null)
		{
			GetComponent<PhotonView> ().RPC ("onShock", PhotonTargets.Others, null);
		}
	}

	/// <summary>
	/// For 4 seconds accelerate bypasses the speed cap, and car id 3 becomes immune to most hits.
	/// </summary>
	public void onTurboButtonClick()
	{
		state.isInTurbo = true;
		turboCooldown = 4;
	}

	/// <summary>
	/// Target priority is the nearest racer, then an active helicopter more than 5 units ahead,
	/// then police if any active police car is ahead, then traffic. policeCandidate ends as the
	/// active police car furthest ahead, but only whether it exists is used.
	/// </summary>
	public void onRocketButtonClick()
	{
		string tag = string.Empty;
		string target = string.Empty;
			
		PoliceCarV2 policeCandidate = null;
		foreach (PoliceCarV2 p in CarGenerator.instance.listPoliceCar) 
		{
			if (p.gameObject.activeSelf) 
			{
				if (p.transform.position.z > transform.position.z)
				{
					if (policeCandidate == null)
					{
						policeCandidate = p;
					}
					else
					{
						if (p.transform.position.z > policeCandidate.transform.position.z)
						{
							policeCandidate = p;
						}
					}
				}
			}
		}


		Transform nearestRacer = PlayerCar.getNearestAIPlayerCar (true,state);
		if (nearestRacer != null) {
			launcher.shootRocket (RocketLauncher.tagPlayer, nearestRacer.gameObject, gameObject,state.currentSpeed, this.state.stunRocket, this.state.dmgRocket); 
			tag = RocketLauncher.tagPlayer [0];
			target = nearestRacer.name;
		} else {
			if (Helicopter.instance.gameObject.activeSelf) {
				if (Helicopter.instance.gameObject.transform.position.z > transform.position.z + 5) {
					launcher.shootRocket (RocketLauncher.tagHeli, Helicopter.instance.gameObject, gameObject,state.currentSpeed, this.state.stunRocket, this.state.dmgRocket); 
					tag = RocketLauncher.tagHeli [0];
					target = Helicopter.instance.gameObject.name;
				} else {
					if (policeCandidate != null) {
						launcher.shootRocket (RocketLauncher.tagPolice, null, this.gameObject,state.currentSpeed, this.state.stunRocket, this.state.dmgRocket); 
						tag = RocketLauncher.tagPolice [0];
					} else {
						launcher.shootRocket (RocketLauncher.tagCar, null, this.gameObject,state.currentSpeed, this.state.stunRocket, this.state.dmgRocket); 
						tag = RocketLauncher.tagCar [0];
					}
				}
			} else {
				if (policeCandidate != null) {
					launcher.shootRocket (RocketLauncher.tagPolice, null, this.gameObject,state.currentSpeed, this.state.stunRocket, this.state.dmgRocket); 
					tag = RocketLauncher.tagPolice [0];
				} else {
					launcher.shootRocket (RocketLauncher.tagCar, null, this.gameObject,state.currentSpeed, this.state.stunRocket, this.state.dmgRocket); 
					tag = RocketLauncher.tagCar [0];
				}
			}
		}


		if (photonView != null) {			
			string[] content = { tag, target};
			// Sends the first element of the chosen tag array and the target name, which stays
			// empty for police and traffic shots.
			photonView.RPC ("onRocket", PhotonTargets.All, new object[]{content});
		}
	}

	/// <summary>
	/// Every press refills the shield to state.maxShieldHP, doubled when CarInfo.selectedCar is 5.
	/// </summary>
	public void onShieldButtonClick()
	{
		state.isShielded = true;
		shieldHP = state.maxShieldHP;
		if (CarInfo.selectedCar == 5) {
			shieldHP *= 2;
		}

		AudioSource spawnAudio = F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[52], transform.position, null);

		spawnAudio.Play ();
	}

	/// <summary>
	/// Switches the shared f3dController to the main-gun sockets each time, restarting at socket 0,
	/// then fires with front-gun damage and main-gun stun.
	/// </summary>
	public void onMainGun()
	{
		f3dController.TurretSocket = this.mainGunMuzzle;
		f3dController.ShellParticles = this.ShellMainGun;
		f3dController.curSocket = 0;

		f3dController.setWeapon(F3DFXType.SoloGun);
		f3dController.Fire (state.dmgFrontgun, state.stunMainGun);

		if (photonView != null) {
			GetComponent<PhotonView> ().RPC ("onMainGun", PhotonTargets.Others, null);
		}
	}

	public void onBackGun()
	{
		// Sockets are reassigned only when they currently belong to another weapon, so repeated
		// back-gun shots keep the current socket index.
		if (f3dController.TurretSocket != this.backGunMuzzle) {
			f3dController.TurretSocket = this.backGunMuzzle;
			f3dController.ShellParticles = this.ShellBackGun;
			f3dController.curSocket = 0;
		}

		Transform target = PlayerCar.getNearestAIPlayerCar (false,state);
		backGunFollowers[0].setTarget(target);
		backGunFollowers[1].setTarget(target);

		string tag = string.Empty;
		if (target != null) {
			tag = target.name;
		}



		f3dController.setWeapon(F3DFXType.Vulcan);
		// The back gun deals damage but no stun.
		f3dController.Fire (state.dmgBackgun, 0);
		
		if (photonView != null) {
			photonView.RPC ("onBackGun", PhotonTargets.Others, new object[]{tag});
		}
	}

	/// <summary>
	/// Clears spikes, restores HP, and plays the effect and sound locally; the RPC also goes to all
	/// clients.
	/// </summary>
	public void onRepairButtonClick()
	{
		state.isSpiked = false;
		carHp.resetHP ();
		repairAffect.SetActive (true);
		repairAffect.GetComponent<ParticleSystem> ().Stop ();
		repairAffect.GetComponent<ParticleSystem> ().Play ();
		sfxManager.playRepairSFX ();

		if (photonView != null) {
			GetComponent<PhotonView> ().RPC ("onRepair", PhotonTargets.All, null);
		}
	}

	/// <summary>
	/// A hit that arrives before Start has built the state is ignored. A shield absorbs 50 and
	/// blocks the stun.
	/// </summary>
	public void takeDamageByShockWave(string owner, float dmg, float stunDamage)
	{
		if (state == null) 
		{
			return;
		}

		if ((state.id == 3 && state.isInTurbo) || state.isInvinceable || state.isInCharge) 
		{
			damageShield (0);
		} 
		else
		{
			if (state.isShielded) 
			{
				damageShield (50);
				return;
			}
			else
			{
				carHp.decreaseHP (dmg, owner);
				dealStun (stunDamage);
			}
		}
	}

	/// <summary>
	/// A shield takes 100; an unshielded car is hit as if by a landmine, including its immunity
	/// checks and launch.
	/// </summary>
	public void takeDamageShieldSlam()
	{
		if (state.isShielded) 
		{
			damageShield (100);
		} 
		else
		{
			onLandmine ();
		}
	}

	/// <summary>
	/// Only grounded cars are hit. A shield absorbs 20, but only when
	/// StageMaster.current.isShootingPlayer is set or the shooter is "_police_car"; otherwise the
	/// shot is ignored completely.
	/// </summary>
	public void takeDamageBySologun(string owner, float dmg, float stunDamage)
	{
		if (state == null) 
		{
			return;
		}

		if (state.isGrounded) 
		{
			if ((state.id == 3 && state.isInTurbo) || state.isInvinceable || state.isInCharge) 
			{
				damageShield (0);
			} else {
				if (state.isShielded) 
				{
					if (!StageMaster.current.isShootingPlayer && !owner.Equals ("_police_car")) 
					{
						return;				
					}
					damageShield (20);
				}
				else if (state.isGrounded)
				{
					carHp.decreaseHP (dmg, owner);
					stunMeter -= 5;

					dealStun (stunDamage);
				}
			}
		}
	}

	/// <summary>
	/// A shield takes 100 and blocks both damage and stun.
	/// </summary>
	public void takeDamageByRocket(string owner, float dmg, float stunDamage)
	{
		if (state == null) 
		{
			return;
		}

		if ((state.id == 3 && state.isInTurbo) || state.isInvinceable || state.isInCharge) 
		{
			damageShield (0);
		} 
		else
		{
			if (state.isShielded) 
			{
				damageShield (100);
			} 
			else
			{
				carHp.decreaseHP (dmg, owner);
				dealStun (stunDamage);
			}
		}
	}

	/// <summary>
	/// A shield takes 4 per bullet. Unshielded, each bullet has a 4% chance to trigger onSpikes,
	/// which adds its own HP loss, so about one in 25 bullets spikes the car.
	/// </summary>
	public void takeDamageByVolcan(string owner, float dmg)
	{
		if (state == null) 
		{
			return;
		}

		if ((state.id == 3 && state.isInTurbo) || state.isInvinceable || state.isInCharge) 
		{
			damageShield (0);
		} 
		else
		{
			if (state.isShielded) 
			{
				damageShield (4);
			} 
			else
			{
				float spikeChance = 0.04f;
				if (Random.value < spikeChance && !state.isSpiked) 
				{
					onSpikes ();
				}
				carHp.decreaseHP (dmg, owner);
			}
		}
	}

	/// <summary>
	/// Also pauses stun recovery for 2 seconds. The stun breaks only when the meter goes below
	/// zero: with a maximum of 100, 30 left and 40 stun, the meter becomes -10, refills to 100 and
	/// a grounded car is launched.
	/// </summary>
	public void dealStun(float amount)
	{
		state.stunCooldown = 2;
		state.stunMeterCurrent -= amount;
		if (state.stunMeterCurrent < 0) 
		{
			state.stunMeterCurrent = state.stunMeterMax;

			if (state.isGrounded)
				sendFlying ();
		}
	}

	/// <summary>
	/// Clears spikes and makes the car immune and uncapped for t seconds.
	/// </summary>
	public void setInvinceableCooldown(float t)
	{
		state.isSpiked = false;
		invinceableCooldown = t;
		state.isInvinceable = true;
	}

	/// <summary>
	/// In a PvP race, this reports the wreck to other clients and a bottom rank to all, once. The
	/// death count rises immediately, also when FixedUpdate starts this after the finish line.
	/// Because Destroy takes effect at the end of the frame, the list removal after it still runs.
	/// </summary>
	public IEnumerator onDestroy(int t)
	{
		if (isInPvpRace && state != null) 
		{
			isInPvpRace = false;

			PhotonMain.instance.photonView.RPC ("broadcastWreck", PhotonTargets.Others, new object[]{ string.Empty });
			PhotonMain.instance.photonView.RPC ("inputeRankBottom", PhotonTargets.All, new object[]{ gameObject.name });
		}

		StageMaster.current.npcDeathcount++;

		yield return new WaitForSeconds (t);
		Destroy(gameObject);
		StageMaster.current.listAIPlayer.Remove (state);
	}
}
