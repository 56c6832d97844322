/*
 * Runs one police car. Awake deactivates it, and resetCarParameters places, rearms and reactivates
 * it using the current heat level. While the car is intact, Update runs weapon checks chosen by
 * mainTech, sets speed from the gap to the player and moves the car along z, and FixedUpdate
 * counts the cooldowns down. Damage, bumps and front-gun hits end in onWreck, which frees the
 * rigidbody and sets isSentFlying. After that, Update only keeps the shadow under the falling
 * model.
 */
using UnityEngine;

public class PoliceCarV2 : MonoBehaviour {

	public const int TECH_SPIKE = 0;
	public const int TECH_BACKGUN = 1;
	public const int TECH_MAINGUN = 2;
	public const int TECH_ROCKET = 3;

	/// <summary>
	/// Which weapon checks run when mainTech is -1, indexed by the TECH_ constants; setTech
	/// replaces the whole array.
	/// </summary>
	bool[] listAvailableTec = new bool[]{true,true,true,true};

	public GameObject[] backGun;
	public GameObject mainGun;

	public Transform shadow;
	public Transform carModel;

	/// <summary>
	/// A value of -1 checks every available weapon each frame; any TECH_ value runs only that
	/// check, ignoring listAvailableTec.
	/// </summary>
	int mainTech = -1;

	const int coolIncRocket = 999;
	const int coolIncSpike = 5;
	const int coolIncBackGun = 10;
	const int coolIncMainGun = 10;




	/// <summary>
	/// Initial cooldowns; a check can fire once its value reaches 0 or below.
	/// </summary>
	private float rocketCoolDownTime = 10;
	private float spikeCoolDownTime = 2;
	private float backGunCoolDownTime = 0;
	private float mainGunCoolDownTime = 5;

	public int currentMode = 1;
	public const int MODE_RAM = 0;
	public const int MODE_SPIKE = 0;

	[HideInInspector]
	public Transform[] mainGunMuzzle;
	
	[HideInInspector]
	public Transform[] backGunMuzzle;
	
	[HideInInspector]
	public ParticleSystem[] ShellMainGun;
	
	[HideInInspector]
	public ParticleSystem[] ShellBackGun;
	
	[HideInInspector]
	public F3DFXController weaponContr;



	public static int HashBump = Animator.StringToHash("bump");
	public static int HashHitLeft = Animator.StringToHash("spinLeft");
	public static int HashHitRight = Animator.StringToHash("spinRight");
	private int ID_CAR_DIRECTION = Animator.StringToHash("direction");

	private Transform playerTransform;


	/// <summary>
	/// Gear i accelerates at list_gearAcce[i] until speed reaches list_gearTopSpeed[i], then shifts
	/// up; from the starting 20 it enters gear 1 on the first step.
	/// </summary>
	float[] list_gearTopSpeed = new float[]{20,40,50,60,500};
	float[] list_gearAcce = new float[]{20,15,12,10,5};
	int gear = 0;
	[HideInInspector]
	public float currentSpeed = 20f;
	[HideInInspector]
	private float minSpeed = 20f;
	[HideInInspector]
	private float maxSpeed = 90f;

	[HideInInspector]
	public bool isMoving = true;

	private Animator anim;

	[HideInInspector]
	public int currentBump;

	public PoliceRayCaster rayCaster;
	[HideInInspector]
	public bool  isSentFlying = false;

	private CarTurn scrTurn;

	/// <summary>
	/// When set, Update forces currentSpeed to 40 just before moving.
	/// </summary>
	[HideInInspector]
	public bool runAt40 = false;

	private AudioSource audio;
	/// <summary>
	/// Time of the last accepted rear bump; bumps within 2 s of it are ignored.
	/// </summary>
	private float lastBumpTime = 0f;

	public GameObject spikeStrip;
	public Transform spikePos;

	/// <summary>
	/// Decremented before the check, so three shock waves fire and later calls do nothing.
	/// </summary>
	private int shockWaveCount = 3;
	private int hp = 10;

	private int deltaPosDuringExplosion = 0;


	public GameObject fxFire;
	public GameObject shockAffect;
	// Use this for initialization
	void Awake () {
		audio = GetComponent<AudioSource>(); 

		anim = base.GetComponent<Animator> ();
		scrTurn = base.GetComponent<CarTurn>();
		gameObject.SetActive (false);
	}
	
	void Start(){
		playerTransform = PlayerCar.instance.transform;
	}

	// Update is called once per frame
	void Update () {
		// Once flying, the shadow stays at ground height under the model and fades as 1 - 0.1 ×
		// height, e.g. y 5 gives alpha 0.5.
		if(isSentFlying)	{
			shadow.position = new Vector3(this.transform.position.x+0.12f,0.1f,this.transform.position.z);

			shadow.rotation = Quaternion.Euler(new Vector3(-90,this.carModel.rotation.eulerAngles.y,0));

			float alpha = -0.1f*this.carModel.position.y+1f;

			shadow.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f,1f,1f,alpha));

			return;
		}

		switch (mainTech) {
		case -1:
			if(listAvailableTec[TECH_SPIKE])	checkToSetupSpike();
			if(listAvailableTec[TECH_MAINGUN]) checkToFireMainGun();
			if(listAvailableTec[TECH_BACKGUN]) checkToFireBackGun();
			if(listAvailableTec[TECH_ROCKET]) checkToFireRocket();
			break;
		case TECH_SPIKE:
			checkToSetupSpike();
			break;
		case TECH_BACKGUN:
			checkToFireBackGun();
			break;
		case TECH_MAINGUN:
			checkToFireMainGun();
			break;
		case TECH_ROCKET:
			checkToFireRocket();
			break;
		default:
			break;
		}
		calculateSpeed ();
		if(isMoving){
			if(runAt40) currentSpeed = 40f;

			scrTurn.getUpdated();
				// Only z advances, by currentSpeed per second, with y pinned to 0 and x kept after
				// CarTurn's update.
				float newZ = this.transform.position.z + Time.deltaTime*currentSpeed;
				this.transform.position = new Vector3(this.transform.position.x,0,newZ);


		}
		shadow.rotation = Quaternion.Euler(new Vector3(-90,this.carModel.rotation.eulerAngles.y,0));
	}

	void FixedUpdate(){
		backGunCoolDownTime -= Time.deltaTime;
		mainGunCoolDownTime -= Time.deltaTime;
		rocketCoolDownTime -= Time.deltaTime;
		spikeCoolDownTime -= Time.deltaTime;
	}

	/// <summary>
	/// Only the first drop to 0 or below wrecks the car, since later calls see isWrecked true.
	/// </summary>
	public void takeDamage(int damage){
		hp -= damage;
		if (hp <= 0 && !isWrecked()) {
			onWreck();
			this.isSentFlying = true;
		}
	}

	/// <summary>
	/// Returns true and wrecks the car when hp is already 0 or below; otherwise it shakes the car.
	/// </summary>
	public bool bumpFromSide(int side){
		AudioSource audio = F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[Random.Range(58,63)], this.transform.position, null);
		if (hp <= 0) {
			onWreck();
			this.isSentFlying = true;
			return true;
		} else {
			shake (side);
			return false;
		}

	}
	/// <summary>
	/// A rear bump more than 30 above current speed wrecks the car: at 40, a bump to 75 wrecks it,
	/// while a bump to 65 just sets speed to 65.
	/// </summary>
	public void bumpFromBehind(float newSpeed){
		if (Time.timeSinceLevelLoad - lastBumpTime > 2f) {
			if(newSpeed - 30f > currentSpeed){
				onWreck ();
				return;
			}
			Debug.Log ("bumFromBehind" + newSpeed);
			lastBumpTime = Time.timeSinceLevelLoad;
			currentSpeed = newSpeed;
			AudioSource audio = F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[Random.Range(58,63)], this.transform.position, null);

			audio.volume = 0.75f;
			audio.Play ();
		}
	}

	public float followSpeed(float targetSpeed){
		float deltaSpeed = targetSpeed - currentSpeed;
		// Moves toward targetSpeed by the fraction deltaTime of the gap each call.
		return currentSpeed + Time.deltaTime * deltaSpeed;
	}
	
	public void removeCar () {
		Destroy(this.gameObject);
	}
	
	//get current speed
	public float getSpeed () {
		return currentSpeed;
	}
	
	/// <summary>
	/// The gap is player z minus car z. More than 60 ahead, the car slows by 0.05 × gap per second
	/// (5 at 100 ahead) down to minSpeed. From 40 to 60 ahead it holds speed; otherwise it
	/// accelerates at the gear rate up to maxSpeed.
	/// </summary>
	private void calculateSpeed(){
		float deltaDistance = playerTransform.position.z - this.transform.position.z;

		if (deltaDistance < -60) {//too far away

			if(currentSpeed > minSpeed){
				currentSpeed -= Time.deltaTime*0.05f*-deltaDistance;
				checkGearDown();
			}

		} else if (deltaDistance < -40) {
		} else {


			if(currentSpeed < maxSpeed){
				currentSpeed += Time.deltaTime*list_gearAcce[gear];
				checkGearUp();
			}
		}
	}

	private void checkGearDown(){
		if(gear > 0){
			if(currentSpeed <= list_gearTopSpeed[gear-1]){
					gear--;
			}
		}
	}
	private void checkGearUp(){
		if (currentSpeed >= list_gearTopSpeed [gear]) {
			gear++;
		}
	}
	
	/// <summary>
	/// Within 10 of the target it closes the gap by a deltaTime fraction; farther below it
	/// accelerates at the gear rate, and farther above it slows by 10 per second.
	/// </summary>
	private void accelerateToSpeed(float targetSpeed){
		float deltaSpeed = targetSpeed - currentSpeed;
		
		if ( Mathf.Abs (deltaSpeed) < 10f ) {
			currentSpeed += deltaSpeed*Time.deltaTime;
		} else if(deltaSpeed > 0){

				currentSpeed += Time.deltaTime*list_gearAcce[gear];
				checkGearUp();

		}else{
				currentSpeed -= 10*Time.deltaTime;
				checkGearDown();
			
		}
	}
	
	public void shake(int direction){
		PoliceCarV2.print ("shake"+direction);
		if (direction == -1) {
			anim.SetTrigger("bumpLeft");
		}else{
			anim.SetTrigger("bmpRight");
		}

	}

	/// <summary>
	/// Lays a spike strip only when this car is level with or ahead of the player and within 1 unit
	/// sideways.
	/// </summary>
	public void checkToSetupSpike(){
		if (PlayerCar.instance.transform.position.z > this.transform.position.z) {
			return;
		}
		if(spikeCoolDownTime <= 0)
		{
					if(Mathf.Abs(PlayerCar.instance.transform.position.x - this.transform.position.x) < 1)
					{
						spikeCoolDownTime = coolIncSpike;
						placeSpike ();
					}
		}
	}
	public void placeSpike(){
		Instantiate (spikeStrip , spikePos.position,spikeStrip.transform.rotation	);
	}
	/// <summary>
	/// Fires only when the player is more than 10 ahead and within 3 units sideways.
	/// </summary>
	public void checkToFireMainGun(){
		float deltaDistance = PlayerCar.instance.transform.position.z - this.transform.position.z;
	
		if(deltaDistance > 10){
			if(mainGunCoolDownTime <= 0)
			{
					if(Mathf.Abs(PlayerCar.instance.transform.position.x - this.transform.position.x) < 3)
					{
						mainGunCoolDownTime = coolIncMainGun;
						fireMainGun ();
					}
			}
		}
	}
	/// <summary>
	/// The weapon controller is shared with the back guns, so muzzles and shells are switched and
	/// firing restarts from socket 0.
	/// </summary>
	public void fireMainGun() {
		
		mainGun.SetActive (true);

		if (weaponContr.TurretSocket != mainGunMuzzle) {
			weaponContr.TurretSocket = mainGunMuzzle;
			weaponContr.ShellParticles = ShellMainGun;
			weaponContr.curSocket=0;
		}

		weaponContr.Stop();
		weaponContr.setWeapon(F3DFXType.SoloGun);
		weaponContr.Fire(25f*StageMaster.current.npcDamageMultiplier,7f);
		
	}
	/// <summary>
	/// Fires whenever the player is behind this car and the cooldown has run out, with no sideways
	/// check.
	/// </summary>
	public void checkToFireBackGun(){
		if (PlayerCar.instance.transform.position.z < this.transform.position.z) {
			if (backGunCoolDownTime <= 0) {
				backGunCoolDownTime = coolIncBackGun;
				this.fireBackGun ();
			}
		}
	}
	public void fireBackGun(){

		backGun [0].SetActive (true);
		backGun [1].SetActive (true);

		if (weaponContr.TurretSocket != backGunMuzzle) {
			weaponContr.TurretSocket = backGunMuzzle;
			weaponContr.ShellParticles = ShellBackGun;
			weaponContr.curSocket=0;
		}

		weaponContr.Stop();
		weaponContr.setWeapon(F3DFXType.Vulcan);
		weaponContr.HeliFire(40,1.6f,2f*StageMaster.current.npcDamageMultiplier);

	}

	public void checkToFireRocket(){

	}

	/// <summary>
	/// Kill count and heat experience are added only before the first wreck. The freed rigidbody
	/// gets currentSpeed forward, a random sideways speed from -5 to 4, and an explosion push from
	/// behind and below.
	/// </summary>
	public void onWreck(){
		this.audio.mute = true;

		removeMuzzleFlare ();
		weaponContr.Stop ();


				if (!isWrecked ()) {
					StageMaster.current.policeDestroyCount++;
					HeatDisplay.current.addHeatEXP (HeatDisplay.POLICE_EXP);
				}
		
		isSentFlying = true;
		anim.SetFloat ("direction", 0);
		this.anim.enabled = false;
		this.rayCaster.enabled = false;
		this.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		this.GetComponent<Rigidbody> ().velocity = new Vector3 (Random.Range (-5, 5), 0, currentSpeed); 

		this.GetComponent<Rigidbody> ().AddExplosionForce (10000, new Vector3 (this.transform.position.x - 0.2f, -0.2f, this.transform.position.z - 2), 500f); 
		fxFire.SetActive (true);

		AudioSource audio = F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[Random.Range(58,63)], this.transform.position, null);
		audio.volume = 0.75f;
		audio.Play ();
	}

	public void damageFrontgun(){
		if (!isWrecked()) {
			StageMaster.current.frontgunKillcount++;
		}
		onWreck();
	}


	/// <summary>
	/// Speeds up while the player is ahead, otherwise slows by 5 per second down to minSpeed.
	/// </summary>
	private void onRamMode(){

		float deltaPosition = RaceInfo.playerPos - this.transform.position.z;
		if (deltaPosition > 0) {
			accelerate();
		} else if(currentSpeed > minSpeed){
			currentSpeed -= Time.deltaTime*5f;
		}
	}
	public void deployShockWave(){
		if ((--shockWaveCount) < 0) {
			return;
		}
		shockAffect.SetActive (true);
		shockAffect.GetComponent<ParticleSystem> ().Stop ();
		shockAffect.GetComponent<ParticleSystem> ().Play ();

		// Within radius 8, objects tagged car get hitByShockWave through their parent Car; objects
		// tagged Player matching an AI player's ownerTrans take scaled shockwave damage.
		Collider[] colliders = Physics.OverlapSphere (this.transform.position,8f);
		foreach (Collider c in colliders) {

			if(c.GetComponent<Collider>().gameObject.tag.Equals("car")){
				print ("sphere hitcar");
				c.GetComponent<Collider>().transform.parent.GetComponent<Car>().hitByShockWave();
			}
			if(c.GetComponent<Collider>().gameObject.tag.Equals("Player")){
				GameObject playerObject = c.GetComponent<Collider>().transform.parent.gameObject;

				for(int i=0; i < StageMaster.current.listAIPlayer.Count; i++){
					if(StageMaster.current.listAIPlayer[i].ownerTrans == playerObject.transform && StageMaster.current.listAIPlayer[i].ownerTrans != this.transform){
						StageMaster.current.listAIPlayer[i].takeDamageShockwave(gameObject.name,30f*StageMaster.current.npcDamageMultiplier,19f);
					}
				}


			}
			
		}
	}

	private void accelerate(){
		if (currentSpeed < maxSpeed) {
			currentSpeed += Time.deltaTime*list_gearAcce[gear];
			if(currentSpeed >= list_gearTopSpeed[gear]){
				gear++;
			}
		}
	}

	public void hitCarAhead(Car _carAhead){
		if (_carAhead != null) {

			// A faster police car drops to 3 below the car ahead and calls its bumpFromBehind with
			// 8; e.g. at 50 into a car at 30, it drops to 27.
			if(this.currentSpeed > _carAhead.currentSpeed){
				this.currentSpeed = _carAhead.currentSpeed-3f;
				_carAhead.bumpFromBehind(8f);
			}

			if(anim != null)
				anim.SetTrigger("hitAhead");
		}
	}

	/// <summary>
	/// Heat 0–1: spike only; 2–3: spike or back gun as the sole check; 4: spike, back gun or main
	/// gun; 5: all four each frame; other levels keep the previous setup.
	/// </summary>
	public void setTech(int heatLv){
		switch (heatLv) {
		case 0:
			mainTech = TECH_SPIKE;
			listAvailableTec = new bool[]{true,false,false,false};
			break;
		case 1:
			mainTech = TECH_SPIKE;
			listAvailableTec = new bool[]{true,false,false,false};
			break;
		case 2:
			mainTech = Random.Range(0,2);
			listAvailableTec = new bool[]{true,true,false,false};
			break;
		case 3:
			mainTech = Random.Range(0,2);
			listAvailableTec = new bool[]{true,true,false,false};
			break;
		case 4:
			mainTech = Random.Range(0,3);
			listAvailableTec = new bool[]{true,true,true,false};
			break;
		case 5:
			mainTech = -1;
			listAvailableTec = new bool[]{true,true,true,true};
			break;
		default:
			break;
		}
	}
	public void resetCarParameters(){
		audio.mute = false;
		shadow.localPosition = new Vector3(0.12f,0.1f,0f);
		shadow.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f,1f,1f,1f));
		hp = 10;
		// Freezing the rigidbody leaves movement to Update's transform writes until onWreck frees
		// it.
		this.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
		setTech (HeatDisplay.current.getHeatLevel ());

		// Spawns 150 ahead of the player three times in four, else 40 behind, in one of five lanes
		// at x = -6, -3, 0, 3 or 6.
		float nz = PlayerCar.instance.transform.position.z + (Random.value < 0.75f ? 150 : -40);
	
		float nx = (float)Random.Range (-2, 3) * 3;


		this.transform.position = new Vector3 (nx, 0, nz);
		this.transform.rotation = Quaternion.identity;
		fxFire.SetActive (false);

		if(anim != null){
			this.anim.enabled = true;
			this.rayCaster.enabled = true;
		}
		isSentFlying = false;

		gameObject.SetActive (true);

		mainGun.SetActive (false);
		backGun[0].SetActive (false);
		backGun[1].SetActive (false);
	}



	public bool isWrecked(){
		return isSentFlying;
	}
	/// <summary>
	/// On back-gun muzzles with more than one child, detaches every child not named shell_001;
	/// those objects stay in the scene without following the muzzle.
	/// </summary>
	private void removeMuzzleFlare(){
		foreach(Transform muzzle in this.backGunMuzzle){
			if(muzzle.childCount > 1){
				for(int i=muzzle.childCount-1;i>=0;i--){
					if(!muzzle.GetChild(i).name.Equals("shell_001")){
						muzzle.GetChild(i).parent = null;
					}
				}
			}
		}
	}

	public void cleanUp(){
		print ("call clean up before diable");
		weaponContr.Stop();
		removeMuzzleFlare();
		gameObject.SetActive(false);
	}
}
