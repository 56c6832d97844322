/*
 * Spawns police, toggles the helicopter and rolls roadblocks on fixed-step timers tied to heat
 * level; Start disables it for missions up to 3 or for missions starting below heat 1.
 */
using UnityEngine;

public class PoliceMark : MonoBehaviour {

	public CarGenerator carGen;

	/// <summary>
	/// Intervals in seconds, indexed by heat level minus one; e.g. at heat 3, police spawn every 20
	/// s.
	/// </summary>
	private int[] intervalPolice = new int[]{30,25,20,15,6};

	private int[] intervalHeli = new int[]{40,30,25,20,10};


	private float cooldownPolice = 10;
	private float cooldownHeli = 10;

	private float cooldownRoadBlock = 10;

	private float chanceOfRoadBlock = 0.1f;
	// Use this for initialization
	void Start () {
		if(CourseMission.list[CourseMission.currentMission].beginingHeat < 1 || CourseMission.currentMission <= 3)
		gameObject.SetActive(false);
		cooldownHeli = intervalHeli [0] * 0.5f;
		cooldownPolice = intervalPolice [0] * 0.5f;
	}
	
	void FixedUpdate () {
		if(PlayerCar.instance == null) return;
		cooldownHeli -= Time.deltaTime;

		cooldownPolice -= Time.deltaTime;

		cooldownRoadBlock -= Time.deltaTime;
		// Every 5 s, a miss raises the roadblock chance by 0.08 per heat level and a hit resets it
		// to 0.1; at heat 2 the chance goes 0.1, 0.26, 0.42.
		if(cooldownRoadBlock < 0){
			cooldownRoadBlock = 5;
			if(Random.value < chanceOfRoadBlock){
				chanceOfRoadBlock = 0.1f;
				carGen.generateRoadblock ();
			}else{
				chanceOfRoadBlock += 0.1f* HeatDisplay.current.getHeatLevel () * 0.8f;
			}
		}

		if (cooldownPolice <= 0) {
			cooldownPolice = intervalPolice [HeatDisplay.currentHeatLv - 1];
			carGen.generatePolice();
		}



		if(cooldownHeli <= 0){
			cooldownHeli = intervalHeli[HeatDisplay.currentHeatLv-1];
			if(HeatDisplay.currentHeatLv >= 2){
				StageMaster.current.turnOnHeli(true);
			}else{
				StageMaster.current.turnOnHeli(false);
			}
		}
	}
}
