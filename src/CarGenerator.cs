using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Traffic and police of a race. Traffic cars come from a pool and are placed on a random lane
/// spawnDistance ahead of the player while generate is on; cars left behind (or far ahead) go back
/// to the pool. The police cars are made up front (listPoliceCar) and brought in by generatePolice
/// or by a mission rule; roadblocks are made new each time and removed once passed.
/// </summary>
public class CarGenerator : MonoBehaviour {
	public static CarGenerator instance;

	/// <summary>
	/// Top speed of traffic; each car gets a random share of it.
	/// </summary>
	public static float npcMaxSpeed = 40f;

	private static readonly float[] lanes = { -6, -3, 0, 3, 6 };

	public GameObject npcCar;
	public GameObject policeCar;
	public BlockadeParent roadblock;
	/// <summary>
	/// The gun controller the police cars fire through.
	/// </summary>
	public F3DFXController policeWeapon;

	public int maxNpcCount = 15;
	public int policeCount = 3;
	public float spawnInterval = 0.5f;
	public float spawnDistance = 150f;

	public bool generate;
	/// <summary>
	/// While the player is invincible (a boost) traffic comes three times as often, to be rammed;
	/// it stops early enough that the player is still invincible when reaching the last cars.
	/// </summary>
	public float cooldownInvi;

	public List<Car> listCarActive = new List<Car>();
	public List<PoliceCarV2> listPoliceCar = new List<PoliceCarV2>();

	private List<Car> listCarPool = new List<Car>();
	private List<GameObject> listRoadblock = new List<GameObject>();
	private float spawnCooldown;
	private float napCooldown;

	void Awake() {
		instance = this;
	}

	void Start() {
		for (int i = 0; i < policeCount; i++) {
			// PoliceCarV2.Awake switches the new car off until resetCarParameters brings it in.
			PoliceCarV2 police = ((GameObject)Instantiate(policeCar)).GetComponent<PoliceCarV2>();
			police.weaponContr = policeWeapon;
			police.mainGunMuzzle = new Transform[] { police.mainGun.transform };
			police.backGunMuzzle = new Transform[] { police.backGun[0].transform, police.backGun[1].transform };
			police.ShellMainGun = shellsOf(police.mainGunMuzzle);
			police.ShellBackGun = shellsOf(police.backGunMuzzle);
			foreach (TargetFollower follower in police.GetComponentsInChildren<TargetFollower>(true)) {
				follower.gunController = policeWeapon;
			}
			listPoliceCar.Add(police);
		}
	}

	/// <summary>
	/// Each muzzle carries its shell-case particles on a child named shell_001.
	/// </summary>
	static ParticleSystem[] shellsOf(Transform[] muzzles) {
		ParticleSystem[] shells = new ParticleSystem[muzzles.Length];
		for (int i = 0; i < muzzles.Length; i++) {
			shells[i] = muzzles[i].Find("shell_001").GetComponent<ParticleSystem>();
		}
		return shells;
	}

	void FixedUpdate() {
		napCooldown -= Time.deltaTime;
		cooldownInvi -= Time.deltaTime;
		spawnCooldown -= Time.deltaTime;
		if (PlayerCar.instance == null) {
			return;
		}
		float playerZ = PlayerCar.instance.transform.position.z;

		listCarActive.RemoveAll(car => {
			float dz = car.transform.position.z - playerZ;
			if (dz > -30f && dz < 400f) {
				return false;
			}
			car.gameObject.SetActive(false);
			return true;
		});
		foreach (PoliceCarV2 police in listPoliceCar) {
			float dz = police.transform.position.z - playerZ;
			if (police.gameObject.activeSelf && (dz < -200f || (police.isWrecked() && dz < -30f))) {
				police.cleanUp();
			}
		}
		// A roadblock left behind is removed; one that was hit removes itself.
		listRoadblock.RemoveAll(block => {
			if (block != null && block.transform.position.z > playerZ - 30f) {
				return false;
			}
			if (block != null) {
				Destroy(block);
			}
			return true;
		});

		if (generate && !isNpcCoolingDown() && spawnCooldown <= 0 && listCarActive.Count < maxNpcCount) {
			spawnCooldown = cooldownInvi > 0 ? spawnInterval / 3f : spawnInterval;
			spawnNpc(playerZ + spawnDistance);
		}
	}

	/// <summary>
	/// Places a car on a random lane at z, unless another car is within 20 on that lane.
	/// </summary>
	void spawnNpc(float z) {
		float x = lanes[Random.Range(0, lanes.Length)];
		foreach (Car other in listCarActive) {
			if (Mathf.Abs(other.transform.position.x - x) < 1.5f && Mathf.Abs(other.transform.position.z - z) < 20f) {
				return;
			}
		}
		Vector3 pos = new Vector3(x, 0, z);
		Car car = listCarPool.Find(c => !c.gameObject.activeSelf);
		if (car != null) {
			car.resetCarParameters(pos);
		} else {
			// Car.Awake places the new car at pos.
			car = ((GameObject)Instantiate(npcCar, pos, Quaternion.identity)).GetComponent<Car>();
			listCarPool.Add(car);
		}
		listCarActive.Add(car);
	}

	public void generatePolice() {
		PoliceCarV2 police = listPoliceCar.Find(p => !p.gameObject.activeSelf);
		if (police != null) {
			police.resetCarParameters();
		}
	}

	/// <summary>
	/// A roadblock spawnDistance ahead, at one of the x positions its prefab allows.
	/// </summary>
	public void generateRoadblock() {
		float x = roadblock.list_xpos[Random.Range(0, roadblock.list_xpos.Length)];
		listRoadblock.Add((GameObject)Instantiate(roadblock.gameObject, new Vector3(x, 0, PlayerCar.instance.transform.position.z + spawnDistance), Quaternion.identity));
	}

	/// <summary>
	/// No traffic comes for t seconds, e.g. after a nuke cleared the road.
	/// </summary>
	public void setNapCooldown(float t) {
		napCooldown = t;
	}

	public bool isNpcCoolingDown() {
		return napCooldown > 0;
	}

	public List<Car> getListActiveNpcCar() {
		return listCarActive;
	}

	public List<PoliceCarV2> getListActivePolicecar() {
		return listPoliceCar.FindAll(p => p.gameObject.activeSelf);
	}
}
