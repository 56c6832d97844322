/*
 * Drives the locally controlled player car in a lane-based race: it moves the car forward each
 * frame, runs a gear-based speed model, resolves hits from weapons and hazards, and fires the
 * car's own weapons. Awake builds the shared static state and hands it to the turning script;
 * Start then feeds it to the ray caster, stats, model loader, HP bar and stage registry. Update
 * moves the car while grounded, and FixedUpdate counts down the timers for turbo, flight,
 * invincibility, spikes, charge and stun. Damage handlers check the immunity states first, then
 * the shield, and only then reduce HP. Network copies are told about actions through Photon RPCs.
 */
using UnityEngine;

public class PlayerCar : MonoBehaviour {
	/// <summary>
	/// Shared by every script that reads the player through PlayerCar.state. Each owned car
	/// overwrites it in Awake.
	/// </summary>
	public static AI_CarState state;

	public bool isMoving = true;
	public bool moveCamera = false;

	int hp;

	float maxSpeed;

	public BetterList<Gear> gearList;

	float shieldHP;

	public int gear;

	public AI_RayCaster raycaster;
	AI_CarTurn carTurn;
	public Animator anim;
	public DamageManager dmgManager;

	public GameObject carEffect;
	public AI_ParticleController fXController;
	public GameObject hitSpark;
	public ParticleSystem spikeActiveParticle;

	public PlayerSoundManager sfxManager;

	public GameObject rocketLauncher;
	public GameObject BackGun;
	public GameObject MainGun;
	public Transform shadow;
	public GameObject repairAffect;
	public Transform[] mainGunMuzzle;
	public Transform[] backGunMuzzle;
	public ParticleSystem[] ShellMainGun;
	public ParticleSystem[] ShellBackGun;

	public TargetFollower[] backGunFollowers;

	/// <summary>
	/// Countdown timers in seconds, lowered in FixedUpdate. Each one clears its flag in the shared
	/// state once it reaches zero or below.
	/// </summary>
	float spikeCooldown, turboCooldown, invinceableCooldown, chargeCooldown, flyingCooldown, chargeActivationCooldown;
	
	public AI_CarState leadingCar;

	/// <summary>
	/// Resources paths for the car prefabs. The index is the car model number, so carModelToLoad
	/// must be a valid index from 0 to 13.
	/// </summary>
	public static string[] playerCarAddress = {
		"_player_cars/car_01_animated",
		"_player_cars/car_02_animated",
		"_player_cars/car_03_animated",
		"_player_cars/car_04_animated",
		"_player_cars/car_05_animated",
		"_player_cars/car_06_animated",
		"_player_cars/car_07_animated",
		"_player_cars/car_08_animated",
		"_player_cars/car_09_animated",
		"_player_cars/car_10_animated",
		"_player_cars/car_11_animated",
		"_player_cars/car_12_animated",
		"_player_cars/car_13_animated",
		"_player_cars/car_14_animated"
	};

	public CarHP carHp;
	public Autodrive autodrive;

	public static PlayerCar instance;

	public Nitrogen_scr nitro;

	public Transform CenterPoint;

	public DamageRecord damageRecord;

	bool flg_ListenNukDodge;

	float horizontalSpeed;

	public CarCamera cam;

	public PauseMenuButton pauseMenu;

	public bool isWrecked;

	public bool isIgnoreCountdown;

	AI_CarTurn scrTurn;

	public bool sendPos;

	public bool isMultiplayer;

	public float milePerHour;

	public float Rev;

	public bool isReadyToPlay;

	public bool isLeading;

	public PhotonView photonView;

	public static float globalSpeed;

	RigidbodyConstraints constrain_default;

	int deltaPosDuringExplosion;

	float chargeDurationCountDown;

	public GameObject shockAffect;

	public WeaponLauncher launcher;

	int hitCount;

	public bool startGeenrateNpc = true;

	/// <summary>
	/// Set to 10 by sendFlying and lowered by 5 on each sologun hit. It is kept apart from the
	/// state's stunMeterCurrent, which is what dealStun uses.
	/// </summary>
	int stunMeter = 10;

	public static float xPos = 0f, zPos = 0f;

	public int carModelToLoad = -1;

	/// <summary>
	/// A networked copy that this client does not own disables itself and returns early, so it
	/// never overwrites the static instance or state that belongs to the local player.
	/// </summary>
	void Awake(){
		if (GetComponent<PhotonView>() != null) {
			photonView = GetComponent<PhotonView>();
			if (!photonView.isMine){
				enabled = false;
				return;
			}
		}

		GameObject tempCamera = GameObject.Find("_Main Camera");
		if (tempCamera) {
			cam = GameObject.Find ("_Main Camera").GetComponent<CarCamera>();
		}

		if (MissionGrid.list_missionVar == null) {
			SaveDataManager.loadMissions ();
		}
		PlayerCar.instance = this;
		gameObject.name = UserInfo.username;
		// The state must exist before Start runs, because the stats, model, effects and HP bar all
		// receive this same object.
		PlayerCar.state = new AI_CarState(this, UserInfo.username, hitSpark);

		scrTurn = GetComponent<AI_CarTurn>();
		scrTurn.init(PlayerCar.state);
		GameObject.Find("_InputSensor").GetComponent<InputV3>().playerTurn = scrTurn;

		autodrive = GetComponent<Autodrive> ();
	}

	// Use this for initialization
	void Start () {

		// photonView is only set in Awake when a PhotonView component is present, so this network
		// setup runs only for networked cars.
		if (photonView != null) {
			GetComponent<PhotoCarInit>().init(PlayerCar.state);
		}

        raycaster = GetComponent<AI_RayCaster>();
		raycaster.init(PlayerCar.state);

		backGunFollowers [0].myTransform = transform;
		backGunFollowers [1].myTransform = transform;

        // -1 means no model was chosen, so the menu selection is used. initCarStats must run
        // before carHp.init, because that call reads the hp it sets.
        if (carModelToLoad == -1) {
            carModelToLoad = CarInfo.selectedCar;
        }
        initCarStats(CarInfo.listCars[carModelToLoad]);
        loadPlayerModel(carModelToLoad);

		PlayerCar.state.id = carModelToLoad;
        carTurn = GetComponent<AI_CarTurn>();
		carTurn.init(PlayerCar.state);
		carTurn.anim = anim;
		carHp = CarHP.instance;
		carHp.init (PlayerCar.state, hp);
		sfxManager = GameObject.Find ("miscSound").GetComponent<PlayerSoundManager> ();

		StageMaster.current.registerAIPlayer(PlayerCar.state);

		damageRecord = new DamageRecord ();

		// When the countdown is skipped, the car becomes ready immediately. Otherwise
		// isReadyToPlay stays false until something else sets it, and Update holds the speed at
		// 20.
		if (isIgnoreCountdown) {
			isReadyToPlay = true;
			if (startGeenrateNpc) {
				CarGenerator.instance.generate = true;
			}
		}

		if(RaceInfo.tech[0]==RaceInfo.KEY_ROCKET || RaceInfo.tech[1]==RaceInfo.KEY_ROCKET || RaceInfo.tech[2]==RaceInfo.KEY_ROCKET && PlayerCar.state.id==12){
			rocketLauncher.gameObject.SetActive (true);
		} else {
			rocketLauncher.gameObject.SetActive (false);
		}

		if(RaceInfo.tech[0]==RaceInfo.KEY_MAINGUN || RaceInfo.tech[1]==RaceInfo.KEY_MAINGUN || RaceInfo.tech[2]==RaceInfo.KEY_MAINGUN && PlayerCar.state.id==12){
			MainGun.SetActive (true);
		} else {
			MainGun.SetActive (false);
		}

		if(RaceInfo.tech[0]==RaceInfo.KEY_BACKGUN || RaceInfo.tech[1]==RaceInfo.KEY_BACKGUN || RaceInfo.tech[2]==RaceInfo.KEY_BACKGUN && PlayerCar.state.id==12){
			backGunMuzzle[0].transform.parent.parent.gameObject.SetActive (true);
		} else {
			backGunMuzzle[0].transform.parent.parent.gameObject.SetActive (false);
		}

		if (!isMultiplayer && !isReadyToPlay) {
			Countdown.instance.startCountdown ();
			if (startGeenrateNpc) {
				CarGenerator.instance.generate = true;
			}
		}

		// Marks the car as spawned in the local player's custom properties and publishes them so
		// other clients can see the flag.
		if (PhotonNetwork.connected) {
			PhotonNetwork.player.customProperties [PhotonMain.KeyIsCarSpawned] = true;
			PhotonNetwork.player.SetCustomProperties (PhotonNetwork.player.customProperties);
		}

		GetComponent<AudioListener> ().enabled = true;
	}

	// Update is called once per frame
	void Update () {
		// Until the race starts, the speed is pinned at 20 so that the speed readers and the gear
		// logic start from a known value.
		if (!isReadyToPlay) {
			PlayerCar.state.currentSpeed = 20f;
			return;
		}

		// The keys B, N and F grant 5 s of invincibility, set the speed to 20 and launch the car
		// into the air.
		if(Input.GetKeyDown(KeyCode.B)){
			setInvinceableCooldown(5f);
		}

		if(Input.GetKeyDown(KeyCode.N)){
			setSpeed(20f);
		}

		if(Input.GetKeyDown(KeyCode.F)){
			sendFlying();
		}

		float posX = transform.position.x;

		// A grounded car is placed by the transform with y forced to 0. An airborne car is left to
		// the Rigidbody physics that sendFlying enables.
		if (PlayerCar.state.isGrounded) {
			accelerate ();
			
			//move forwards
			float moveDist = 0;

			// Distance this frame is speed times delta time, scaled by 0.9. For example, at 40
			// units/s and 0.02 s the car moves 0.72 units. The ray caster checks this distance
			// before the car moves.
			moveDist = Time.deltaTime*PlayerCar.state.currentSpeed*0.9f;
			raycaster.checkForObstacle(moveDist);
			
			// The turning script returns the lateral x target. It is applied even when isMoving is
			// false, so the car can still steer while it is held in place.
			float targetX = scrTurn.executeTurn(true);

			moveDist = transform.position.z+moveDist;

			if (isMoving) {
				transform.position = new Vector3 (targetX,0,moveDist);
			} else {
				transform.position = new Vector3 (targetX,0,transform.position.z);
			}
			shadow.localRotation = Quaternion.Euler(0f,0f,0f);
		} else {
			// While airborne, the shadow is pinned near the ground below the car and fades with
			// height. Alpha = 1 − 0.1·y, so at y = 5 it is 0.5 and at y = 10 it is 0.
			shadow.position = new Vector3(transform.position.x+0.12f, 0.1f, transform.position.z);
			shadow.rotation = Quaternion.Euler(-90f, transform.rotation.eulerAngles.y, 0f);
			float alpha = -0.1f * transform.position.y + 1;
			shadow.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f,1f,1f,alpha));
		}

		// Publishes the position for the other racers, the leading check and the static readers.
		// This runs after any movement so they see this frame's result.
		PlayerCar.state.pos = transform.position;
		RaceInfo.playerPos = transform.position.z;

		logVariables();
	}

	void FixedUpdate(){
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so these timers count
		// down in real seconds.
		turboCooldown -= Time.deltaTime;
		if (turboCooldown <= 0) {
			PlayerCar.state.isInTurbo = false;
		}

		if (!PlayerCar.state.isGrounded) {
			// A car still airborne after the 3 s set by sendFlying is snapped back to the road at
			// its current z.
			flyingCooldown -= Time.deltaTime;
			if (flyingCooldown <= 0) {
				resetPlayerPosition (transform.position);
			}
		}

		invinceableCooldown -= Time.deltaTime;
		if (invinceableCooldown <= 0) {
			PlayerCar.state.isInvinceable = false;
		}

		if (spikeCooldown > 0) {
			spikeCooldown -= Time.deltaTime;
		} else {
			PlayerCar.state.isSpiked = false;
		}

		chargeDurationCountDown -= Time.deltaTime;
		chargeActivationCooldown -= Time.deltaTime;
		if (chargeDurationCountDown <= 0) {
            PlayerCar.state.chargeBoost = 0f;
			PlayerCar.state.isInCharge = false;
		}

		PlayerCar.state.stunCooldown -= Time.deltaTime;
		// Stun only regenerates after the 2 s cooldown set by dealStun has passed. It refills at
		// 10% of the maximum per second, so a full refill from zero takes 10 s.
		if (PlayerCar.state.stunCooldown < 0f && PlayerCar.state.stunMeterCurrent < PlayerCar.state.stunMeterMax) {
			PlayerCar.state.stunMeterCurrent += Time.deltaTime*PlayerCar.state.stunMeterMax*0.1f;
		}

		isLeading = isPlayerLeading ();
	}

	/// <summary>
	/// Uses strict less-than, so a racer at exactly the same z does not stop the player from
	/// counting as leading. The list also contains the player's own state, since Start registers
	/// it.
	/// </summary>
	bool isPlayerLeading(){
		if (!isReadyToPlay) {
			return false;
		}

		for(int i = 0; i < StageMaster.current.listAIPlayer.Count; i ++){
			if (transform.position.z < StageMaster.current.listAIPlayer[i].pos.z) {
				return false;
			}
		}

		return true;
	}

	void logVariables(){
		xPos = transform.position.x;
		zPos = transform.position.z;
	}

	public float getSpeed(){
		return PlayerCar.state.currentSpeed;
	}

	/// <summary>
	/// Puts the car back on the road: centred at x 0, upright, at speed 20 in the first gear, with
	/// physics frozen again. A wrecked car is left where it is.
	/// </summary>
	void resetPlayerPosition(Vector3 pos){
		if (isWrecked) {
			return;
		}
		shadow.localPosition = new Vector3(0.12f, 0.1f, 0f);
		shadow.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f,1f,1f,1f));
		scrTurn.resetTurn(0f);
		transform.position = new Vector3(0,0,pos.z);
		transform.rotation = Quaternion.identity;
		PlayerCar.state.currentSpeed = 20f;
		gear = 0;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		PlayerCar.state.isGrounded = true;
	}

	public void onFriendRepair(){
		PlayerCar.state.isSpiked = false;
		carHp.restoreHp(30f);
		repairAffect.SetActive (true);
		repairAffect.GetComponent<ParticleSystem>().Stop ();
		repairAffect.GetComponent<ParticleSystem>().Play ();
		sfxManager.playRepairSFX ();
	}

	/// <summary>
	/// Scans the registered racers, skipping myself. With findAhead it returns the one with the
	/// smallest z that is still in front, otherwise the one with the largest z that is still
	/// behind. It returns null if none match.
	/// </summary>
	public static Transform getNearestAIPlayerCar(bool findAhead, AI_CarState myself){
		Transform nearest = null;
		for(int i = 0; i<StageMaster.current.listAIPlayer.Count; i++){
			if (i >= StageMaster.current.listAIPlayer.Count) {
				return null;
			}
			AI_CarState other = StageMaster.current.listAIPlayer[i];
			if (other != myself) {
				Transform t = other.ownerTrans;
				if (findAhead) {
					if (t.position.z > myself.pos.z) {
						if (nearest == null) {
							nearest = t;
						} else {
							if (nearest.position.z > t.position.z) {
								nearest = t;
							}
						}
					}
				} else {
					if (t.position.z < myself.pos.z) {
						if (nearest == null) {
							nearest = t;
						} else {
							if (nearest.position.z < t.position.z) {
								nearest = t;
							}
						}
					}
				}
			}
		}
		return nearest;
	}

	/// <summary>
	/// Spawns the model as a child of this object and takes its Animator and DamageManager. It
	/// attaches the car effect to the model's bone_main, and moves the guns, rocket launcher and
	/// shadow under bone_base so they follow the animation.
	/// </summary>
	public void loadPlayerModel(int car){

		GameObject loadedModel = (GameObject) Instantiate (Resources.Load (playerCarAddress[car]), transform.position, Quaternion.identity);
		loadedModel.transform.parent = transform;

		anim = loadedModel.GetComponent<Animator> ();
		dmgManager =loadedModel.GetComponent<DamageManager>();

		Vector3 effectPos = new Vector3(transform.position.x, transform.position.y+0.7502167f, transform.position.z+0.08813105f);
		GameObject effect = (GameObject)Instantiate (carEffect, effectPos, Quaternion.identity);
		effect.transform.parent = RushUtil.findChildWithName(loadedModel.transform, "bone_main").transform;

		fXController = effect.GetComponent<AI_ParticleController> ();
		fXController.init (PlayerCar.state);
		fXController.enabled = true;
		// DamageManager flashes the shield through the particle controller's shieldHit, so this
		// must be set before any shield damage.
		dmgManager.shieldFlash = fXController.shieldHit;

		Transform boneBase = null;
		// Only direct children are searched. If several are named bone_base, the last one wins,
		// and if none is found the weapons stay where they were.
		for (int i = 0; i < loadedModel.transform.childCount; i++) {
			if (loadedModel.transform.GetChild (i).name.Equals ("bone_base")) {
				boneBase = loadedModel.transform.GetChild (i);
			}
		}

		if (boneBase != null) {
			BackGun.transform.parent = boneBase;
			MainGun.transform.parent = boneBase;
			rocketLauncher.transform.parent = boneBase;
			shadow.transform.parent = boneBase;
		}
	}

	/// <summary>
	/// A grounded car is launched first. isWrecked is set afterwards, which makes
	/// resetPlayerPosition ignore the flight timeout and leave the wreck in the air.
	/// </summary>
	public void setWrecked(){
		if (PlayerCar.state.isGrounded) {
			sendFlying ();
		}
		isWrecked = true;
	}

	/// <summary>
	/// Clears the wreck flag and restores max HP, then runs the repair path, which resets HP again,
	/// plays the effect and notifies the network copies.
	/// </summary>
	public void revive(){
		isWrecked = false;
		carHp.restoreHp (PlayerCar.state.maxHP);
		onRepairButtonClick ();
	}

	//for Roadblock
	public void setInvinceableCooldown(float t){
		// The generator gets a cooldown 2.5 s shorter than the invincibility itself. For t = 5 it
		// receives 2.5.
		CarGenerator.instance.cooldownInvi = t - 2.5f;
		PlayerCar.state.isSpiked = false;
		invinceableCooldown = t;
		PlayerCar.state.isInvinceable = true;
	}

	public void ListenToNukeDodge(){
		flg_ListenNukDodge = true;
	}

	/// <summary>
	/// Converts the stat's top speed from mph to m/s (×1.60934, ÷3.6). For example, 100 gives about
	/// 44.7. It also builds seven gears whose acceleration is scaled by the stat's accel value.
	/// </summary>
	public void initCarStats(CarStats stat){
		hp = stat.getConvertedHp();

		maxSpeed = stat.getConvertedTopSpeed() * 1.60934f / 3.6f;
		float acce = stat.getConvertedAccel();
		PlayerCar.state.setupStunAndTechPower(stat);

		//init gear stats
		gearList = new BetterList<Gear>();

		//									minKM	  maxKM   acceleration    minMile acce  pertouch
		gearList.Add (new Gear (0,		16.09f, 11.7756f*acce,		0,										4.375f));
		gearList.Add (new Gear (0,		30.846f, 10.7943f*acce,		0,										8.25f));	
		gearList.Add (new Gear (0,		43.363f, 7.663f*acce,		0,										11.625f));	
		gearList.Add (new Gear (0,		53.645f, 5.608f*acce,		0,										14.875f));	
		gearList.Add (new Gear (0,		68.844f, 3.562f*acce,		0,										18.625f));	
		gearList.Add (new Gear (0,		83.596f, 2.293f*acce,		0,										22.857f));	
		// The last gear's limit of 500 is well above the 144 cap used for turbo and invincibility.
		gearList.Add (new Gear (0,		500f, 0.745f*acce,		0,												27.143f));

		nitro = GameObject.Find ("NitroBar").GetComponent<Nitrogen_scr> ();
		nitro.setUp (stat.getConvertedNitro (), PlayerCar.state);
	}

	/// <summary>
	/// Nitro is always cancelled. Invincible or charging cars only get a shield flash, and car 3 in
	/// turbo is immune. Car 2 takes 20 on the shield or 15 HP. Any other car loses 30 shield, or
	/// without a shield it is slowed, spiked for 5 s and loses 30 HP.
	/// </summary>
	public void onSpikes(){
		PlayerCar.state.isInNitro = false;
		if (PlayerCar.state.isInvinceable || PlayerCar.state.isInCharge) {
			damageShield (0f);
		} else if (PlayerCar.state.id == 2) {
			if (PlayerCar.state.isShielded) {
				damageShield(20);
			} else {
				carHp.decreaseHP (15);
			}
		} else if (PlayerCar.state.id == 3 && PlayerCar.state.isInTurbo) {
			damageShield (0f);
		} else {
			if (PlayerCar.state.isShielded) {
				damageShield(30f);
			} else {
				// Speed is cut to 60 and the gear is chosen again for that speed. With the current
				// table, 60 falls below 68.844, so the gear index becomes 4.
				if (PlayerCar.state.currentSpeed > 60f) {
					PlayerCar.state.currentSpeed = 60f;
					resetGear ();
				}
				StageMaster.current.onSlowDown ();

				sfxManager.playSpikeActive();

				spikeActiveParticle.Stop ();
				spikeActiveParticle.Play ();
				carHp.decreaseHP(30f);
				PlayerCar.state.isSpiked = true;
				spikeCooldown = 5f;
			}
		}
	}

	public void onLandmine(){
		// Protected cars dodge the mine. The dodge counter only goes up when ListenToNukeDodge set
		// the flag beforehand, and it is cleared on every path so each listen counts at most once.
		if ((PlayerCar.state.id == 3 && PlayerCar.state.isInTurbo) || PlayerCar.state.isInvinceable || PlayerCar.state.isInCharge) {
			if (flg_ListenNukDodge) {
				flg_ListenNukDodge = false;
				StageMaster.current.nukeDodged++;
			}
			damageShield (0f);
		} else if (PlayerCar.state.isShielded) {
			damageShield(50f);
			flg_ListenNukDodge = false;
		} else {
			// Car 8 has a 60% chance to take reduced damage (13 × multiplier) and stay grounded.
			// Otherwise it falls through to the full slow-down, 25 × multiplier damage and launch.
			if(PlayerCar.state.id == 8){
				flg_ListenNukDodge = false;
				damageShield(0f);
				if (Random.value < 0.6f) {
					carHp.decreaseHP (13 * StageMaster.current.npcDamageMultiplier);
					return;
				}
			}
			StageMaster.current.onSlowDown ();
			flg_ListenNukDodge = false;
			carHp.decreaseHP(25 * StageMaster.current.npcDamageMultiplier);
			sendFlying ();
		}
	}

	/// <summary>
	/// The launch turns on full Rigidbody physics with the old forward speed and a random sideways
	/// velocity from −5 to 4 (the integer Random.Range excludes its upper bound). An explosion
	/// force from below and behind then lifts the car. The speed is captured before zeroing so the
	/// RPC can send it.
	/// </summary>
	public void sendFlying(){
		flyingCooldown = 3f;
		stunMeter = 10;
		PlayerCar.state.isGrounded = false;
		PlayerCar.state.isSpiked = false;
		PlayerCar.state.isInNitro = false;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		float launchSpeed = PlayerCar.state.currentSpeed;
		GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-5, 5),0,PlayerCar.state.currentSpeed);
		PlayerCar.state.currentSpeed = 0;
		GetComponent<Rigidbody>().AddExplosionForce(15000, new Vector3(transform.position.x - .2f, -1f, transform.position.z -2f), 20f);

		if (GetComponent<PhotonView>() != null) {
			GetComponent<PhotonView>().RPC("onSendFlying", PhotonTargets.Others, launchSpeed);
		}
	}

	/// <summary>
	/// The speed cap and the rate depend on the mode. Invincibility adds 15/s and turbo adds
	/// turboSpeed/s, both capped at 144. The normal mode adds the gear's acceleration times
	/// nitroBoost times followBoost up to maxSpeed, and falls back at 15/s when above it.
	/// chargeBoost is added per second in every mode.
	/// </summary>
	void accelerate(){
		if (!isMoving) {
			PlayerCar.state.currentSpeed = 0f;
			return;
		}

		// Spikes cancel nitro and cap the speed at 40 before the boost is chosen, so a spiked car
		// never gets the nitro multiplier.
		if (PlayerCar.state.isSpiked) {
			PlayerCar.state.isInNitro = false;
			if (PlayerCar.state.currentSpeed > 40f) {
				PlayerCar.state.currentSpeed = 40f;
			}
		}

		if (PlayerCar.state.isInNitro) {
			if (PlayerCar.state.id == 0) { //Vagabond
				PlayerCar.state.nitroBoost = 4f;
			} else if (PlayerCar.state.id == 10) { //Drifter
				PlayerCar.state.nitroBoost = 3f;
			} else {
				PlayerCar.state.nitroBoost = 2f;
			}
		} else {
			PlayerCar.state.nitroBoost = 1f;
		}

		float tempMaxSpeed = maxSpeed;
		if (PlayerCar.state.isInvinceable) {
			tempMaxSpeed = 144f;
			PlayerCar.state.currentSpeed += (Time.deltaTime * 15f) + (PlayerCar.state.chargeBoost * Time.deltaTime);
			if (PlayerCar.state.currentSpeed > tempMaxSpeed) {
				PlayerCar.state.currentSpeed = tempMaxSpeed;
			}
		} else if (PlayerCar.state.isInTurbo) {
			tempMaxSpeed = 144f;
			PlayerCar.state.currentSpeed += (Time.deltaTime * PlayerCar.state.turboSpeed) + (PlayerCar.state.chargeBoost * Time.deltaTime);
				if (PlayerCar.state.currentSpeed > tempMaxSpeed) {
					PlayerCar.state.currentSpeed = tempMaxSpeed;
				}
		} else {
			// Nitro raises the cap to 1.8× maxSpeed, and a followBoost above 1 raises it to 1.2×.
			// For example, with accel 1 in gear 0, nitro on car 0 gives 11.7756 × 4 ≈ 47 units/s².
			if(PlayerCar.state.isInNitro){
				tempMaxSpeed = maxSpeed*1.8f;
			} else if (PlayerCar.state.followBoost > 1f) {
				tempMaxSpeed = maxSpeed*1.2f;
			}

			if (PlayerCar.state.currentSpeed < tempMaxSpeed) {
				PlayerCar.state.currentSpeed += (Time.deltaTime * gearList[gear].acceKM* PlayerCar.state.nitroBoost*PlayerCar.state.followBoost) + (PlayerCar.state.chargeBoost * Time.deltaTime);
			} else {
				PlayerCar.state.currentSpeed -= Time.deltaTime*15f;
			}
		}

		// Moves up at most one gear per call. Gears never go down here, only through resetGear,
		// setSpeed or resetPlayerPosition.
		if (PlayerCar.state.currentSpeed >= gearList [gear].maxKM) {
			gear++;
		}
		globalSpeed = PlayerCar.state.currentSpeed;
		if (PlayerCar.state.currentSpeed > CarInfo.maxSpeedAchieved) {
			CarInfo.maxSpeedAchieved = PlayerCar.state.currentSpeed;
		}

		// Converts m/s to mph (×3.6 km/h, ×0.621371). For example, 20 m/s gives about 44.7 mph,
		// and in gear 0 Rev = 44.7 / 4.375 ≈ 10.2.
		milePerHour = PlayerCar.state.currentSpeed * 3.6f * 0.621371f;
		Rev = milePerHour / gearList [gear].speedPerKRPM;
	}

	public int getGear(){
		return gear;
	}

	void jumpToGear(int g){
		gear = g;
	}

	void changeGear(int s){
		if (s == 1) {
			gear++;
		}
	}

	/// <summary>
	/// Picks the first gear whose limit is above the current speed. If the speed is at or above
	/// every limit, the gear is left unchanged.
	/// </summary>
	void resetGear(){
		for(int i=0; i<gearList.size; i++){
			if(PlayerCar.state.currentSpeed < gearList[i].maxKM){
				gear = i;
				return;
			}
		}
	}

	/// <summary>
	/// Breaks the combo, sets the speed directly and picks the gear the same way resetGear does.
	/// </summary>
	public void setSpeed(float s){
		ComboDisplay.instance.comboBreak ();
		PlayerCar.state.currentSpeed = s;
		for(int i=0; i<gearList.size; i++){
			if(PlayerCar.state.currentSpeed < gearList[i].maxKM){
				jumpToGear(i);
				return;
			}
		}
	}

	public void damageShield(float damage){
		shieldHP -= damage;
		dmgManager.playShieldHit ();
		// At zero or below a raised shield drops. The HP left over is not carried into car HP.
		if (shieldHP <= 0 && PlayerCar.state.isShielded) {
			PlayerCar.state.isShielded = false;

			AudioSource sound = F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[54], transform.position, null);
			if (sound != null) {
				sound.Play();
			}
		}
	}

	/// <summary>
	/// Only works on the ground. It adds 10 units/s² of acceleration in accelerate and grants the
	/// same immunity as invincibility until FixedUpdate ends it after 1 s for car 2 or 0.5 s for
	/// other cars.
	/// </summary>
	public void onChargeWeapon(){
		if (!PlayerCar.state.isGrounded) {
			return;
		}

		PlayerCar.state.chargeBoost = 10f;
		PlayerCar.state.isInCharge = true;
		if (PlayerCar.state.id == 2) {
			chargeDurationCountDown = 1f;
		} else {
			chargeDurationCountDown = 0.5f;
		}

		sfxManager.playChargeWeaponActive ();
	}

	public void onMainGun(){
		SaveDataManager.saveInventory ();
		// The FX controller is shared by both guns. Its socket arrays are swapped only when the
		// other gun fired last, and the socket index restarts at 0 so the new muzzle array is read
		// from the start.
		if (F3DFXController.instance.TurretSocket != mainGunMuzzle) {
			F3DFXController.instance.TurretSocket = mainGunMuzzle;
			F3DFXController.instance.ShellParticles = ShellMainGun;
			F3DFXController.instance.curSocket = 0;
		}

		F3DFXController.instance.setWeapon(F3DFXType.SoloGun);
		F3DFXController.instance.Fire(PlayerCar.state.dmgFrontgun, PlayerCar.state.stunMainGun);

		if (photonView != null) {
			GetComponent<PhotonView> ().RPC ("onMainGun", PhotonTargets.Others, null);
		}
	}

	public void onBackGun(){
		if (F3DFXController.instance.TurretSocket != backGunMuzzle) {
			F3DFXController.instance.TurretSocket = backGunMuzzle;
			F3DFXController.instance.ShellParticles = ShellBackGun;
			F3DFXController.instance.curSocket = 0;
		}
		// The back gun aims at the nearest racer behind. The target name is sent to the other
		// clients, or an empty string when no racer is behind.
		Transform target = getNearestAIPlayerCar (false, PlayerCar.state);
		backGunFollowers [0].setTarget (target);
		backGunFollowers [1].setTarget (target);

		string targetName = string.Empty;
		if (target != null) {
			targetName = target.name;
		}

		F3DFXController.instance.setWeapon(F3DFXType.Vulcan);
		F3DFXController.instance.Fire(PlayerCar.state.dmgBackgun, 0f);

		if (photonView != null) {
			photonView.RPC ("onBackGun", PhotonTargets.Others, targetName);
		}
	}

	/// <summary>
	/// Hits everything within 24 units. Cars are shocked or relaunched, and police cars are
	/// wrecked. Roadblocks are hit, and helicopters are hit and counted as kills. Other racers take
	/// shock damage and stun, with this car excluded by its transform. Police cars and roadblocks
	/// both add to poliNo.
	/// </summary>
	public void onShockButtonClick(){
		int poliNo = 0;
		int heliNo = 0;

		shockAffect.SetActive (true);
		shockAffect.GetComponent<ParticleSystem>().Stop ();
		shockAffect.GetComponent<ParticleSystem>().Play ();
		F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[55], transform.position, transform).Play();

		Collider[] hitColliders;
		float radius = 24f;
		bool flg_flyingCar = false;
		hitColliders = Physics.OverlapSphere (transform.position, radius);
		for( int i = 0; i < hitColliders.Length; i ++)
		{
			if(hitColliders[i].GetComponent<Collider>().gameObject.tag.Equals("car"))
			{
				Car c = hitColliders[i].GetComponent<Collider>().transform.parent.GetComponent<Car>();
				if (c != null) {
					c.hitByShockWave ();
				} else {
					hitColliders[i].GetComponent<Collider>().transform.parent.gameObject.SendMessage ("sentFlyingAgain", state.currentSpeed);
				}
			}

			if(hitColliders[i].GetComponent<Collider>().gameObject.tag.Equals("police"))
			{
				poliNo++;
				PoliceCarV2 c = hitColliders[i].GetComponent<Collider>().transform.parent.GetComponent<PoliceCarV2>();
				if (c != null) {
					c.onWreck();
				}
			}

			if(hitColliders[i].GetComponent<Collider>().gameObject.tag.Equals("CarBlock"))
			{
				poliNo++;
				Roadblock r = hitColliders[i].GetComponent<Collider>().transform.GetComponent<Roadblock>();
				if (r != null) {
					r.hitFromBehind ();
				}
			}

			if(hitColliders[i].GetComponent<Collider>().gameObject.tag.Equals("Enemy"))
			{
				StageMaster.current.shockwaveKillcount ++;
				heliNo++;
				Helicopter c = hitColliders[i].GetComponent<Collider>().transform.GetComponent<Helicopter>();
				if (c != null) {
					c.getHit ();
				}
			}

			if(hitColliders[i].GetComponent<Collider>().gameObject.tag.Equals("Player"))
			{
				GameObject playerObj = hitColliders[i].GetComponent<Collider>().transform.parent.gameObject;
				for(int k = 0; k< StageMaster.current.listAIPlayer.Count; k++){
					if(StageMaster.current.listAIPlayer[k].ownerTrans == playerObj.transform && StageMaster.current.listAIPlayer[k].ownerTrans != transform){
						StageMaster.current.listAIPlayer[k].takeDamageShockwave(gameObject.name, state.dmgShock, state.stunShock);
					}
				}
			}
		}
		StageMaster.current.onShockwaveDeployed (poliNo, heliNo);

		if (photonView != null) {
			GetComponent<PhotonView>().RPC("onShock", PhotonTargets.Others, null);
		}
	}

	public void onRepairButtonClick(){
		PlayerCar.state.isSpiked = false;
		carHp.resetHP ();
		repairAffect.SetActive (true);
		repairAffect.GetComponent<ParticleSystem>().Stop ();
		repairAffect.GetComponent<ParticleSystem>().Play ();

		if (photonView != null) {
			GetComponent<PhotonView>().RPC("onRepair", PhotonTargets.Others, null);
		}

		sfxManager.playRepairSFX ();
	}

	/// <summary>
	/// Each press refills the shield to maximum, doubled for car 5. The shield kill count only
	/// restarts when the shield was down before.
	/// </summary>
	public void onShieldButtonClick(){
		if (!PlayerCar.state.isShielded) {
			StageMaster.current.shieldKillcount = 0;
		}
		PlayerCar.state.isShielded = true;
        shieldHP = PlayerCar.state.maxShieldHP;
		if (PlayerCar.state.id == 5) { //harrington
			shieldHP *= 2f;
		}
		F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[52], transform.position, null).Play();
	}

	/// <summary>
	/// Turbo lasts 4 s. When the selected car is 3, it also raises the shield.
	/// </summary>
	public void onTurboButtonClick(){
		PlayerCar.state.isInTurbo = true;
		turboCooldown = 4f;

		if (CarInfo.selectedCar == 3) {
			onShieldButtonClick ();
		}
	}

	/// <summary>
	/// Target priority: a racer up to 90 units ahead, then an active helicopter more than 5 units
	/// ahead, then the police if any active police car is ahead, then ordinary cars. The tag and
	/// name are sent so the network copies can repeat the shot.
	/// </summary>
	public void onRocketButtonClick(){
		string tag = string.Empty;
		string name = string.Empty;
		PoliceCarV2 policeAhead = null;
		foreach (PoliceCarV2 p in CarGenerator.instance.listPoliceCar) {
			if (p.gameObject.activeSelf) {
				if (p.transform.position.z > transform.position.z) {
					if (policeAhead == null) {
						policeAhead = p;
					} else {
						if (p.transform.position.z > policeAhead.transform.position.z) {
							policeAhead = p;
						}
					}
				}
			}
		}

		Transform nearestRacer = getNearestAIPlayerCar (true, PlayerCar.state);

		if (nearestRacer != null && nearestRacer.position.z - 90 < transform.position.z) {
			print ("trying to shoot player");
			launcher.shootRocket (RocketLauncher.tagPlayer, nearestRacer.gameObject, gameObject, PlayerCar.state.currentSpeed, PlayerCar.state.stunRocket, PlayerCar.state.dmgRocket);
			tag = RocketLauncher.tagPlayer[0];
			name = nearestRacer.name;
		} else if (Helicopter.instance.gameObject.activeSelf && Helicopter.instance.transform.position.z > transform.position.z + 5) {
			print ("trying to shoot heli");
			launcher.shootRocket (RocketLauncher.tagHeli, Helicopter.instance.gameObject, gameObject, PlayerCar.state.currentSpeed, PlayerCar.state.stunRocket, PlayerCar.state.dmgRocket);
			tag = RocketLauncher.tagHeli[0];
			name = Helicopter.instance.gameObject.name;
		} else if (policeAhead != null) {
			print ("trying to shoot police");
			launcher.shootRocket (RocketLauncher.tagPolice, null, gameObject, PlayerCar.state.currentSpeed, PlayerCar.state.stunRocket, PlayerCar.state.dmgRocket);
			tag = RocketLauncher.tagPolice[0];
		} else {
			print ("trying to shoot car");
			launcher.shootRocket (RocketLauncher.tagCar, null, gameObject, PlayerCar.state.currentSpeed, PlayerCar.state.stunRocket, PlayerCar.state.dmgRocket);
			tag = RocketLauncher.tagCar[0];
		}

		if (photonView != null) {
			string[] content = {tag, name};
			photonView.RPC ("onRocket", PhotonTargets.Others, new object[]{content});
		}
	}

	public void takeDamageByVolcan(string owner, float dmg){
		if ((PlayerCar.state.id == 3 && PlayerCar.state.isInTurbo) || PlayerCar.state.isInvinceable || PlayerCar.state.isInCharge) {
			damageShield (0);
		} else if (PlayerCar.state.isShielded) {
			damageShield(2f);
		} else {
			damageRecord.addDamage (owner, dmg);
			// The chance to be spiked by a hit is 2%, or 4% for the race leader in multiplayer. It
			// only rolls when the car is not already spiked.
			float spikeChance = ((isLeading && StageMaster.current.isMultiplayer)? (0.02f):(0f)) + 0.02f;

			if (UnityEngine.Random.value < spikeChance && !PlayerCar.state.isSpiked) {
				onSpikes ();
			}

			carHp.decreaseHP(dmg, owner);
		}
	}

	public void takeDamageByRocket(string owner, float dmg, float stunDamage){
		Debug.Log ("take damage rocket: " + dmg + " stun: " + stunDamage);
		if ((PlayerCar.state.id == 3 && PlayerCar.state.isInTurbo) || PlayerCar.state.isInvinceable || PlayerCar.state.isInCharge) {
			damageShield (0);
		} else if (PlayerCar.state.isShielded) {
			damageShield(100f);
		} else {
			// Airborne cars take 60% of rocket damage. For example, 50 damage becomes 30.
			if (!PlayerCar.state.isGrounded) {
				dmg *= 0.6f;
			}
			damageRecord.addDamage(owner, dmg);
			carHp.decreaseHP (dmg, owner);
			dealStun (stunDamage);
		}
	}

	/// <summary>
	/// The sologun only affects grounded cars. The second grounded check inside cannot fail once
	/// the outer check has passed.
	/// </summary>
	public void takeDamageBySologun(string owner, float dmg, float stunDamage){
		Debug.Log ("take damage solo: " + dmg + " stun: " + stunDamage);
		if (PlayerCar.state.isGrounded) {
			if ((PlayerCar.state.id == 3 && PlayerCar.state.isInTurbo) || PlayerCar.state.isInvinceable || PlayerCar.state.isInCharge) {
				damageShield (0);
			} else if (PlayerCar.state.isShielded) {
				damageShield (25f);
			} else if (PlayerCar.state.isGrounded) {
				damageRecord.addDamage (owner, dmg);
				carHp.decreaseHP (dmg, owner);
				stunMeter -= 5;
				dealStun (stunDamage);
			}
		}
	}

	public void takeDamageByShockWave(string owner, float dmg, float stunDamage){
		if ((PlayerCar.state.id == 3 && PlayerCar.state.isInTurbo) || PlayerCar.state.isInvinceable || PlayerCar.state.isInCharge) {
			damageShield (0);
		} else if (PlayerCar.state.isShielded) {
			damageShield (50);
		} else {
			damageRecord.addDamage(owner, dmg);
			carHp.decreaseHP (dmg, owner);
			dealStun (stunDamage);
		}
	}

	/// <summary>
	/// Without a shield, a slam is treated exactly like a landmine, including the immunity and
	/// dodge checks.
	/// </summary>
	public void takeDamageShieldSlam(){
		if (PlayerCar.state.isShielded) {
			damageShield(100f);
		} else {
			onLandmine ();
		}
	}

	/// <summary>
	/// Each stun hit restarts the 2 s regeneration delay. Only when the meter drops below zero is
	/// it refilled to max and the car launched, and only if it is on the ground.
	/// </summary>
	public void dealStun(float amount){
		PlayerCar.state.stunCooldown = 2f;
		PlayerCar.state.stunMeterCurrent -= amount;
		if (PlayerCar.state.stunMeterCurrent < 0f) {
			PlayerCar.state.stunMeterCurrent = PlayerCar.state.stunMeterMax;
			if (PlayerCar.state.isGrounded) {
				sendFlying ();
			}
		}
	}

	public float getMaxSpeed(){
		return maxSpeed;
	}

	/// <summary>
	/// Speed range, acceleration and mph-per-thousand-RPM for one gear. accelerate reads maxKM for
	/// upshifts, acceKM for speed gain and speedPerKRPM as the Rev divisor. Every gear in the table
	/// sets minKM and acceMile to 0.
	/// </summary>
	public struct Gear{
		public float minKM, maxKM, acceKM, acceMile, speedPerKRPM;
		
		public Gear(float mink, float maxk, float acceK, float AcceMi, float speedPerKPR){
			minKM = mink;
			maxKM = maxk;
			acceKM = acceK;
			acceMile = AcceMi;
			speedPerKRPM = speedPerKPR;
		}
	}
}
