/*
 * Drives a network opponent's car locally from position updates instead of from AI. init turns off
 * the AI driving components and builds a seven-gear acceleration table. onReceivePositionUpdate
 * predicts where the remote car will be one average message interval ahead and stores the speed
 * and distance errors as per-second rates. Update feeds those rates in frame by frame over that
 * same interval, while accelerate keeps simulating speed and gears between messages. Start loads
 * the model and weapons, and the other methods replay remote weapon fire, shockwaves, launches
 * into the air and landing resets on this copy.
 */
using UnityEngine;

public class OpponentCar : MonoBehaviour
{
	public CarStats stat;
	public Transform shadow;
	private static string[] playerCarAddress = new string[] { "_player_cars/car_01_animated", "_player_cars/car_02_animated", "_player_cars/car_03_animated", "_player_cars/car_04_animated", "_player_cars/car_05_animated", "_player_cars/car_06_animated", "_player_cars/car_07_animated", "_player_cars/car_08_animated", "_player_cars/car_09_animated", "_player_cars/car_10_animated", "_player_cars/car_11_animated", "_player_cars/car_12_animated", "_player_cars/car_13_animated", "_player_cars/car_14_animated" };
	
	/// <summary>
	/// Three weapon keys set by init; loadPlayerModel shows each weapon object whose key appears
	/// here.
	/// </summary>
	public int[] weaponSlots = new int[3];
	public GameObject carEffect;
	public GameObject BackGun;
	public GameObject MainGun;
	public GameObject RocketLauncher;
	private Animator anim;
	private AI_ParticleController fXController;
	private DamageManager dmgManager;
	public F3DFXController f3dController;
	public WeaponLauncher weapon;
	
	public Transform[] mainGunMuzzle;
	public Transform[] backGunMuzzle;
	
	public ParticleSystem[] ShellMainGun;
	public ParticleSystem[] ShellBackGun;
	
	public TargetFollower[] backGunFollowers;
	
	/// <summary>
	/// Shared with the network sync component, which writes the remote flags into it; this class
	/// reads them and writes speed and position back.
	/// </summary>
	public AI_CarState state;
	
	private float maxSpeed;
	
	/// <summary>
	/// Scales how fast frame time uses up the correction window; at 1 the window lasts exactly one
	/// average message interval.
	/// </summary>
	private float progressRate = 1f;
	private float variantCooldown = 1f;
	public AI_CarTurn carTurn;
	
	private float zVariant;
	private float xVariant;
	private float speedVariant;
	private float logTimeVariant;
	private float logTime;
	
	
	/// <summary>
	/// Per-second correction rates: the error left after a message divided by the average interval,
	/// so applying them for one full interval removes the whole error.
	/// </summary>
	private float antiVariantZ;
	private float antiVariantSpeed;
	
	/// <summary>
	/// Seconds of the current correction window already used, from 0 up to averageReceiveRate.
	/// </summary>
	private float varianProgress;
	
	/// <summary>
	/// Running mean of the sender's time between messages, in seconds; it is zero until the first
	/// message.
	/// </summary>
	private float averageReceiveRate;
	
	private int messageCount = 0;
	private float totalMessageDelta = 0f;
	
	private float predictedSpeed;
	private float predictedZ;
	
	private float antiVariantMultiplier = 1f;
	
	/// <summary>
	/// Stays false, which keeps Update idle, until a message reports z above 0.
	/// </summary>
	private bool isReady = false;
	
	/// <summary>
	/// state must already be assigned, since state.pos is written here. Turns off whichever AI
	/// driving, ray casting, nitro and HP components are attached so only network updates move the
	/// car, then enables this component.
	/// </summary>
	public void init(float mAccel, float mSpeed, Vector3 mInitPos, int mTech0, int mTech1, int  mTech2)
	{
		this.transform.position = mInitPos;
		state.pos = mInitPos;
		maxSpeed = mSpeed;
		setupGearInfo(mAccel);
		weaponSlots[0] = mTech0;
		weaponSlots[1] = mTech1;
		weaponSlots[2] = mTech2;
				
		AI_Driver aiDriver = GetComponent<AI_Driver>();
		if (aiDriver)
		{
			aiDriver.enabled = false;
		}
		
		AI_RayCaster rayCaster = GetComponent<AI_RayCaster>();
		if (rayCaster)
		{
			rayCaster.enabled = false;
		}
		
		AI_Nitro nitro = GetComponent<AI_Nitro>();
		if (nitro)
		{
			nitro.enabled = false;
		}
		
		AI_CarHP carhp = GetComponent<AI_CarHP>();
		if (carhp)
		{
			carhp.enabled = false;
		}
		
		this.enabled = true;
		
	}
	
	public void onReceivePositionUpdate(float x, float z, float mSpeed, float mLogTime)
	{
		// On the first update with z above 0 the local speed is seeded to 20 so the car starts
		// moving before corrections settle.
		if (!isReady && z > 0f)
		{
			state.currentSpeed = 20f;
			isReady = true;
		}
		
		
		//calculate which gear the remote player is in
		
		float adjMaxSpeed = maxSpeed;
		// Predicts the remote speed one average interval ahead with the same rules as accelerate,
		// but uses the gear of the reported speed rather than the local gear.
		if (state.isInvinceable)
		{
			adjMaxSpeed = 144f;
			predictedSpeed = mSpeed + averageReceiveRate * (15f + state.chargeBoost) ;
			if (predictedSpeed > adjMaxSpeed) predictedSpeed = adjMaxSpeed;
		}
		else if (state.isInTurbo)
		{
			adjMaxSpeed = 144f;
			predictedSpeed = mSpeed + averageReceiveRate * (state.turboSpeed + state.chargeBoost);
			if (predictedSpeed > adjMaxSpeed) predictedSpeed = adjMaxSpeed;
		}
		else
		{
			int remoteGear = FindGear(mSpeed);
			
			if (state.isInNitro)
			{
				adjMaxSpeed = maxSpeed * 1.8f;
			}
			else if (state.followBoost > 1f)
			{
				adjMaxSpeed = maxSpeed * 1.2f;
			}
				
			if (state.currentSpeed < adjMaxSpeed)
			{
				// Example: gear acceleration 10, no boosts, no charge and interval 0.1 turn a
				// reported speed of 30 into 31.
				predictedSpeed = mSpeed + (averageReceiveRate  * gearList[remoteGear].acceKM * state.nitroBoost * state.followBoost + state.chargeBoost * averageReceiveRate);
			}
			else
			{
				predictedSpeed = mSpeed - averageReceiveRate * 15f;
			}
		}
		
		// Distance over the interval from the mean of reported and predicted speed: z 100, speeds
		// 40 and 44, interval 0.1 gives 100 + 84 × 0.1 / 2 = 104.2. Before any interval is
		// measured this is just z.
		predictedZ = z + (mSpeed + predictedSpeed) * averageReceiveRate / 2f;
		
		// Restarts the correction window so Update spreads the new errors over the next interval.
		varianProgress = 0f;
		
		speedVariant = predictedSpeed - state.currentSpeed;
		
		antiVariantMultiplier = 1f;
		
		// If the prediction is more than 8 below the local speed, the car snaps straight to the
		// predicted speed, gear and z instead of easing, and no distance error is kept.
		if (speedVariant < -8f)
		{
			gear = FindGear(mSpeed);
			state.currentSpeed = predictedSpeed; 
			speedVariant = 0f;
			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, predictedZ);
			zVariant = 0;
			variantCooldown = 5f;
		}
		else
		{
			// Otherwise the whole gap to the predicted z is eased in by Update.
			zVariant = predictedZ - this.transform.position.z;
		}
		
		//record the time that has elapsed since the last message update
		logTimeVariant = mLogTime - logTime;
		// The first message measures from zero, so its delta is the sender's whole elapsed time.
		logTime = mLogTime;
		
		//calculate the anti-variance rate base on the average message receive rate
		messageCount = messageCount + 1;
		totalMessageDelta = totalMessageDelta + logTimeVariant;
		// Cumulative mean over all messages: deltas 0.1, 0.1 and 0.4 give 0.2.
		averageReceiveRate = totalMessageDelta / messageCount;
		
		// speedVariant 2 with interval 0.2 gives 10 per second, which adds back up to 2 over one
		// window.
		antiVariantSpeed = speedVariant / averageReceiveRate;
		
		antiVariantZ = zVariant / averageReceiveRate;
		
		//uses the most recent track destination to fix the lateral errors
		if (x < carTurn.getDestination())
		{
			carTurn.turnLeft(true);
		}
		else if (x > carTurn.getDestination())
		{
			carTurn.turnRight(true);
		}
	}
	
	 
	/// <summary>
	/// Each frame uses deltaTime × progressRate of the window and applies that share of the z and
	/// speed rates. The last frame takes only what remains, and after that nothing is applied until
	/// the next message restarts the window. Example: antiVariantZ 20 and a 0.016 frame add 0.32 to
	/// z.
	/// </summary>
	void Update() 
	{
		if (!Countdown.isGreenLighted || !isReady) return;
		
		float addvariance = Time.deltaTime * progressRate;
		float newProgress = varianProgress + addvariance;
		float dz = 0f;
		float speedCorrection = 0f;
		if (newProgress < averageReceiveRate)
		{
			dz = addvariance * antiVariantZ;
			speedCorrection = addvariance * antiVariantSpeed;
			varianProgress = newProgress;
		}
		else
		{
			float remain = averageReceiveRate - varianProgress;
			dz = remain * antiVariantZ;
			speedCorrection = remain * antiVariantSpeed;
			varianProgress = averageReceiveRate;
		}
		
		dz *= antiVariantMultiplier;
		speedCorrection *= antiVariantMultiplier;
		
		// A grounded car is kept upright at height 0 and moves forward at 90 percent of its
		// current speed plus the z correction, with x taken from the turn controller.
		if (state.isGrounded)
		{
			transform.rotation = Quaternion.identity;
			shadow.localRotation = Quaternion.Euler(0, 0, 0);
			accelerate();
			
			state.currentSpeed += speedCorrection;
			
			float dis = Time.deltaTime * state.currentSpeed * 0.9f; 
			float newZpos = transform.position.z + dis + dz;
			float newXpos = carTurn.executeTurn(true);
			
			//pull up the new position
			transform.position = new Vector3(newXpos, 0f, newZpos);
		}
		else
		{
			// Update does not move an airborne car. It keeps the shadow flat on the road under the
			// car and fades it with height: alpha is 1 − 0.1y, so 0.5 at y 5 and 0 at y 10.
			shadow.position = new Vector3(transform.position.x + 0.12f, 0.1f, transform.position.z);
			shadow.rotation = Quaternion.Euler(-90f, transform.rotation.eulerAngles.y, 0f);
			
			float alphaColor = -0.1f*transform.position.y+1;
			shadow.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, alphaColor));
		}
			
		state.pos = transform.position;
		
		// variantCooldown counts down but never drops below 1; a snap raises it to 5.
		variantCooldown -= Time.deltaTime;
		
		if (variantCooldown <= 1f)
		{
			variantCooldown = 1f;
		}
		
	}
	
	/// <summary>
	/// Per-frame speed model. A spiked car loses nitro and is capped at 40. Invincible and turbo
	/// states climb toward a hard cap of 144. Otherwise the cap is maxSpeed, raised 1.8× in nitro
	/// or 1.2× when following; below the cap speed grows by the gear's acceleration times the
	/// boosts, and above it speed falls 15 per second.
	/// </summary>
	public void accelerate()
	{
		if (state.isSpiked)
		{
			state.isInNitro = false;
			if (state.currentSpeed > 40f)
			{
				state.currentSpeed = 40f;
			}
		}
		float adjMaxSpeed = maxSpeed;
		if (state.isInvinceable)
		{
			adjMaxSpeed = 144f;
			state.currentSpeed += Time.deltaTime * 15f + state.chargeBoost * Time.deltaTime;
			if (state.currentSpeed > adjMaxSpeed) state.currentSpeed = adjMaxSpeed;
		}
		else if (state.isInTurbo)
		{
			adjMaxSpeed = 144f;
			state.currentSpeed += Time.deltaTime * state.turboSpeed + state.chargeBoost * Time.deltaTime;
			if (state.currentSpeed > adjMaxSpeed) state.currentSpeed = adjMaxSpeed;
		}
		else
		{
		
			if (state.isInNitro)
			{
				adjMaxSpeed = maxSpeed * 1.8f;
			}
			else if (state.followBoost > 1f)
			{
				adjMaxSpeed = maxSpeed * 1.2f;
			}
			
			if (state.currentSpeed < adjMaxSpeed)
			{
				state.currentSpeed +=  Time.deltaTime * gearList[gear].acceKM * state.nitroBoost * state.followBoost + state.chargeBoost * Time.deltaTime;
			}
			else
			{
				state.currentSpeed -=  Time.deltaTime * 15f;
			}
			
		
		}
		
		// Shifts at most one gear per frame: up at or past the gear's maxKM, down below its minKM.
		if (state.currentSpeed >= gearList[gear].maxKM)
		{
			gear++;
		}
		
		if (state.currentSpeed < gearList[gear].minKM)
		{
			gear--;
		}
	}
	
	/// <summary>
	/// Returns the first gear whose range strictly contains speed; a speed on a boundary or outside
	/// every range gives gear 0.
	/// </summary>
	public int FindGear(float speed)
	{
		for (int i =0 ; i < gearList.size; i++)
		{
			if (speed > gearList[i].minKM)
			{
				if (speed < gearList[i].maxKM)
				{
					return i;
				}
			}
		}
		
		return 0;
	}
	
	private int gear;
	public int getGear()
	{
		return gear;
	}
	
	private void jumpToGear(int g)
	{
		gear = g;
	}
	
	private void changeGear(int s) {
		if (s == 1)
			gear++;
	}
	
	/// <summary>
	/// Picks the lowest gear whose maxKM is above current speed and leaves gear unchanged if none
	/// is.
	/// </summary>
	private void resetGear()
	{
		for (int i = 0; i < gearList.size; i++)
		{
			if (state.currentSpeed < gearList[i].maxKM)
			{
				gear = i;
				return;
			}
		}
	}
	
	/// <summary>
	/// Breaks the on-screen combo, sets the speed directly and picks a gear by the same rule as
	/// resetGear.
	/// </summary>
	public void setSpeed(float s) {
		ComboDisplay.instance.comboBreak();
		state.currentSpeed = s;
	 
		for (int i = 0; i < gearList.size; i++)
		{
			if (state.currentSpeed < gearList[i].maxKM) {
				jumpToGear(i);
				return;
			}
		}
	}
	
	private BetterList<PlayerCar.Gear> gearList;
	
	/// <summary>
	/// Rebuilds the seven-gear table on each call; only the third argument of each gear is scaled,
	/// so a factor of 2 makes the first gear's value 23.5512.
	/// </summary>
	public void setupGearInfo(float convertedAccel)
	{
		float modifiedAccel = convertedAccel;
		gearList = new BetterList<PlayerCar.Gear> ();
		gearList.Add(new PlayerCar.Gear(0f, 16.09f, 11.7756f * modifiedAccel, 0f, 8.75f / 2f)); //1st gear
		gearList.Add(new PlayerCar.Gear(0f, 30.846f, 10.7943f * modifiedAccel, 0f, 16.50f / 2f)); //2nd gear
		gearList.Add(new PlayerCar.Gear(0f, 43.363f, 7.663f * modifiedAccel, 0f, 23.25f / 2f)); //3rd gear
		gearList.Add(new PlayerCar.Gear(0f, 53.645f, 5.608f * modifiedAccel, 0f, 29.75f / 2f)); // 4th gear
		gearList.Add(new PlayerCar.Gear(0f, 68.844f, 3.562f * modifiedAccel, 0f, 37.25f / 2f)); // 5th gear
		gearList.Add(new PlayerCar.Gear(0f, 83.596f, 2.293f * modifiedAccel, 0f, 45.714f / 2f)); // 6th gear
		gearList.Add(new PlayerCar.Gear(0f, 500f, 0.745f * modifiedAccel, 0f, 54.286f / 2f)); // 7th gear
	}
	
	public GameObject repairAffect;
	public GameObject shockAffect;
	public void onRepairEffect()
	{
		repairAffect.SetActive(true);
		repairAffect.GetComponent<ParticleSystem>().Stop();
		repairAffect.GetComponent<ParticleSystem>().Play();
	}
	
	/// <summary>
	/// Plays the shock effect and hits everything within 12 units by tag. A car or police object is
	/// reached through the collider's parent. A Player collider is matched to the registered AI
	/// player that owns that parent, skipping this car, and that player takes this car's shock
	/// damage and stun.
	/// </summary>
	public void onShockButtonClick()
	{
		shockAffect.SetActive(true);
		shockAffect.GetComponent<ParticleSystem>().Stop();
		shockAffect.GetComponent<ParticleSystem>().Play();
		
		Collider[] carColliders = Physics.OverlapSphere(transform.position, 12f);
		
		foreach(var hitCollider in carColliders)
		{
			if (hitCollider.GetComponent<Collider>().gameObject.tag.Equals("car"))
			{
				hitCollider.GetComponent<Collider>().transform.parent.GetComponent<Car>().hitByShockWave();
				continue;
			}
			
			if (hitCollider.GetComponent<Collider>().gameObject.tag.Equals("police"))
			{
				hitCollider.GetComponent<Collider>().transform.parent.GetComponent<PoliceCarV2>().onWreck();
				continue;
			}
			
			if (hitCollider.GetComponent<Collider>().gameObject.tag.Equals("Player"))
			{
				GameObject carGameObject = hitCollider.GetComponent<Collider>().transform.parent.gameObject;
				
				for (int i =0 ; i < StageMaster.current.listAIPlayer.Count; i++)
				{
					if (StageMaster.current.listAIPlayer[i].ownerTrans == carGameObject.transform && StageMaster.current.listAIPlayer[i].ownerTrans != transform)
					{
						StageMaster.current.listAIPlayer[i].takeDamageShockwave(gameObject.name, state.dmgShock, state.stunShock);
					}
				}
			}
			
		}
	}
	
	
	public void onMainGun()
	{
		// Points the effect controller at the main-gun muzzles and shell particles and restarts at
		// socket 0 before each shot.
		f3dController.TurretSocket = mainGunMuzzle;
		f3dController.ShellParticles = ShellMainGun;
		f3dController.curSocket = 0;
		
		f3dController.setWeapon(F3DFXType.SoloGun);
		f3dController.Fire(state.dmgFrontgun, state.stunMainGun);
	}
	
	public void onBackGun(string targetName)
	{
		// If no object has that name, the followers keep their previous targets.
		GameObject opponent = GameObject.Find(targetName);
		
		if (opponent != null)
		{
			for (int i =0 ; i < backGunFollowers.Length; i++)
			{
				backGunFollowers[i].setTarget(opponent.transform);
			}
		}
		
		// Sockets are switched only when another weapon fired last, so back-to-back back-gun shots
		// keep the current socket index.
		if (f3dController.TurretSocket != backGunMuzzle)
		{
			f3dController.TurretSocket = backGunMuzzle;
			f3dController.ShellParticles = ShellBackGun;
			f3dController.curSocket = 0;
		}
		
		f3dController.setWeapon(F3DFXType.Vulcan);
		f3dController.Fire(state.dmgBackgun, 0f);
	}
	
	public void onRocketButtonClick(string _tag, string _goName)
	{
		// The target is looked up by name and may be null; the car's current speed is passed to
		// the launcher.
		GameObject target = GameObject.Find(_goName);
		weapon.shootRocket (new string[] { _tag}, target, gameObject, state.currentSpeed, state.stunRocket, state.dmgRocket);
	}
	
	public void damageShield(int damage)
	{
		dmgManager.playShieldHit();
	}
	
	/// <summary>
	/// A shielded car only plays the shield hit. Otherwise the car is marked airborne and unspiked,
	/// and its rigidbody is unfrozen. It gets a forward velocity equal to its current speed and a
	/// sideways whole number from -5 to 4, then is pushed by an explosion from a point 0.2 lower in
	/// x and 0.5 behind in z. resetPlayerPosition undoes this.
	/// </summary>
	public void sendFlying()
	{
		if (state.isShielded)
		{
			damageShield(0);
			return;
		}
			
		state.isGrounded = false;
		state.isSpiked = false;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		GetComponent<Rigidbody> ().velocity = new Vector3 (Random.Range (-5, 5), 0, state.currentSpeed);
		GetComponent<Rigidbody>().AddExplosionForce(20000f, 
		                                     new Vector3(transform.position.x - 0.2f, 0, transform.position.z - 0.5f), 
		                                    			500f);
	}
		
	/// <summary>
	/// For each muzzle with more than one child, detaches every child not named shell_001, walking
	/// backward because detaching shifts the indices of later children.
	/// </summary>
	public void cleanUp()
	{
		foreach (Transform mainGun in mainGunMuzzle)
		{
			if (mainGun.childCount > 1)
			{
				for (int i = mainGun.childCount - 1; i >= 0; i--)
				{
					if (!mainGun.GetChild(i).name.Equals("shell_001"))
					{
						mainGun.GetChild(i).parent = null;
					}
				}
			}
		}
		
		foreach (Transform backGun in backGunMuzzle)
		{
			if (backGun.childCount > 1)
			{
				for (int i = backGun.childCount - 1; i >= 0; i--)
				{
					if (!backGun.GetChild(i).name.Equals("shell_001"))
					{
						backGun.GetChild(i).parent = null;
					}
				}
			}
		}
		
	}
	
	
	// Use this for initialization
	void Start () 
	{
		// Registers the car with the stage and the track meter, then loads the model.
		// loadPlayerModel must run before the turn controller is given anim, because it is what
		// sets anim. Expects at least two back-gun followers and weaponSlots already filled by
		// init.
		StageMaster.current.registerAIPlayer(state);
		backGunFollowers[0].myTransform = transform;
		backGunFollowers[1].myTransform = transform;
		TrackMeter_Multiplayer.instance.addMiniCar(transform, state);
		loadPlayerModel(state.id);
		
		carTurn = GetComponent<AI_CarTurn>();
		carTurn.enabled = true;
		carTurn.init(state);
		carTurn.anim = anim;
		
	}
	
	public void loadPlayerModel(int car)
	{
		// The prefab path comes from PlayerCar's address table, indexed by car id.
		GameObject model = (GameObject)Instantiate(Resources.Load(PlayerCar.playerCarAddress[car]), transform.position, Quaternion.identity);
		model.transform.parent = transform;
		anim = model.GetComponent<Animator>();
		dmgManager = model.GetComponent<DamageManager>();
		// The effect spawns at a fixed offset above and ahead of the car root, then is parented to
		// the model's bone_main so it follows the animation.
		Vector3 carEffectPosition = new Vector3(transform.position.x,transform.position.y+0.7502167f,transform.position.z+0.08813105f);
		GameObject newCarEffect = (GameObject)Instantiate(carEffect,carEffectPosition ,Quaternion.identity);
		newCarEffect.transform.parent = RushUtil.findChildWithName(model.transform,"bone_main").transform;	
		
		fXController = newCarEffect.GetComponent<AI_ParticleController>();
		fXController.init(state);
		fXController.enabled = true;
		
		// Shield hits from damageShield flash through the effect controller's shieldHit.
		dmgManager.shieldFlash = fXController.shieldHit;
		Transform boneBase = null;
		//find car body
		for (int  i = 0 ; i < model.transform.childCount; i++)
		{
			if(model.transform.GetChild(i).name.Equals("bone_base"))
			{
				boneBase = model.transform.GetChild(i);
			}
		}
		if (boneBase != null)
		{
			//add weapon reference to car body
			BackGun.transform.parent = boneBase;
			MainGun.transform.parent = boneBase;
			RocketLauncher.transform.parent = boneBase;
			
			//add shadow as well
			shadow.transform.parent = boneBase;
		}
		
		// All weapons start hidden and each one whose key is in a slot is shown, so duplicate keys
		// do no harm.
		BackGun.SetActive(false);
		MainGun.SetActive(false);
		RocketLauncher.SetActive(false);
		
		for (int  i = 0 ; i < weaponSlots.Length; i++)
		{
			if (weaponSlots[i] == RaceInfo.KEY_BACKGUN) BackGun.SetActive(true);
			if (weaponSlots[i] == RaceInfo.KEY_MAINGUN) MainGun.SetActive(true);
			if (weaponSlots[i] == RaceInfo.KEY_ROCKET) RocketLauncher.SetActive(true);	
		}
	}
		
	/// <summary>
	/// Landing reset: puts the car back on the ground at state.endX with the last predicted z and
	/// speed, restores the shadow, clears pending corrections and freezes the rigidbody again.
	/// </summary>
	public void resetPlayerPosition()
	{
		shadow.localPosition = new Vector3(0.12f, 0.1f, 0f);
		shadow.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
		transform.position = new Vector3(state.endX, 0f, predictedZ);
		transform.rotation = Quaternion.identity;
		state.currentSpeed = this.predictedSpeed;
		gear = FindGear(predictedSpeed);
		antiVariantSpeed = 0;
		antiVariantZ = 0;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		state.isGrounded = true;
	}
	
	 
}
