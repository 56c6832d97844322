/*
 * Drives a computer-controlled car each physics step. It scores five lanes by how close the
 * nearest traffic car ahead is and how far the lane is from the car, then steers through
 * AI_CarTurn toward the lowest score. It also uses equipped items on rival AI cars when cooldowns
 * and a difficulty-based roll allow. init must run before FixedUpdate, because it builds the Lane
 * array. When the player is more than 150 units away along z, doRandom replaces lane steering and
 * item use with random moves and simulated speed effects.
 */
using UnityEngine;

public class AI_Driver : MonoBehaviour
{
	private const string TagPlayer = "Player";

	private const string TagCar = "car";

	private const string TagPolice = "police";

	private const string TagBlock = "CarBlock";

	private float myLane;

	public Transform center;

	public Transform left;

	public Transform right;

	private bool hitLeft;

	private bool hitRight;

	private float deltaDisRight;

	private float deltaDisLeft;

	public bool isDetecting = true;

	private bool isTurnCar;

	private AI_CarTurn turn_scr;

	/// <summary>
	/// Lanes sit at x = -6, -3, 0, 3, 6, stored at index (x + 6) / 3.
	/// </summary>
	private Lane[] lane;

	private AI_CarState state;

	private bool isDoingRandom;

	private float difficultyLevel = 1f;

	/// <summary>
	/// Starts as lane 0 and carries over between steps, so a lane is replaced only by a strictly
	/// lower weight.
	/// </summary>
	private Lane lowestThreatLane;

	private float disruptionMultiplier = 0.2f;

	private float chanceAssault = 1f;

	private float weaponCooldown = 5.5f;

	private float cooldownMaingun = 5.5f;

	private float cooldownRocket = 5.5f;

	private float cooldownShield = 5f;

	private float followCooldown = 5f;

	private float boostItemCooldown = 5f;

	private int shieldActiCount;

	private float moveCooldown;

	private float disruptionCooldown;

	private float nitroCooldown;

	/// <summary>
	/// With aiDifficulty 0.8, disruptionMultiplier becomes 0.4 and chanceAssault 0.7. A null stat
	/// keeps the defaults of 1, 0.2 and 1.
	/// </summary>
	public void init(AI_CarState s, AI_StatObject stat)
	{
		state = s;
		lane = new Lane[5];
		lane[0] = new Lane(-6, state, this);
		lane[1] = new Lane(-3, state, this);
		lane[2] = new Lane(0, state, this);
		lane[3] = new Lane(3, state, this);
		lane[4] = new Lane(6, state, this);
		lowestThreatLane = lane[0];
		if (stat != null)
		{
			difficultyLevel = stat.aiDifficulty;
			disruptionMultiplier = 1.2f - stat.aiDifficulty;
			chanceAssault = 0.1f + stat.aiDifficulty * 0.75f;
			Debug.Log("diffi " + difficultyLevel);
		}
	}

	private void Awake()
	{
		turn_scr = GetComponent<AI_CarTurn>();
	}

	/// <summary>
	/// Nothing happens, not even the cooldown countdowns, until the player car is ready. The repair
	/// check runs even while random mode or airtime skips steering: below 45% of max HP, for
	/// example under 45 of 100, the health item is used.
	/// </summary>
	private void FixedUpdate()
	{
		if (PlayerCar.instance.isReadyToPlay)
		{
			weaponCooldown -= Time.deltaTime;
			cooldownMaingun -= Time.deltaTime;
			cooldownRocket -= Time.deltaTime;
			cooldownShield -= Time.deltaTime;
			doRandom();
			if (!isDoingRandom && state.isGrounded)
			{
				getInput();
				performAction();
			}
			if (state.currentHP < state.maxHP * 0.45f && state.equippedHealth != null)
			{
				state.equippedHealth.use();
				Debug.Log("repair pack left" + state.equippedHealth.usage + "/" + state.maxHP);
			}
		}
	}

	public void onTurnComplete()
	{
		isDetecting = true;
	}

	/// <summary>
	/// This is an iterator, so it only waits when started as a coroutine.
	/// </summary>
	public System.Collections.IEnumerator startDetectingInSec(float time)
	{
		yield return new WaitForSeconds(time);
		isDetecting = true;
	}

	private void resetAllFlags()
	{
		hitRight = false;
		hitLeft = false;
	}

	public void reset()
	{
		// Roughly one reset in ten marks the car as a turn car.
		isTurnCar = Random.value < 0.1f;
		isDetecting = true;
	}

	/// <summary>
	/// The look-ahead threshold grows with speed: at speed 100 it is z + 5.574. Lanes whose
	/// remembered car is now short of the threshold are cleared first, so each lane keeps the
	/// nearest car beyond it.
	/// </summary>
	public void getInput()
	{
		float currentZ = this.transform.position.z;
		float thresholdZ = currentZ + (0.04474f * state.currentSpeed + 1.1f);
		int carsAhead = 0;
		for (int i = 0; i < lane.Length; i++)
		{
			if (lane[i].getNearCarZ() < thresholdZ)
			{
				lane[i].firstCar = null;
			}
		}
		foreach (Car car in CarGenerator.instance.listCarActive)
		{
			if (car.transform.position.z > thresholdZ)
			{
				carsAhead++;
				switch (car.currentLane)
				{
				case -6:
					if (car.transform.position.z < lane[0].getNearCarZ() || lane[0].getNearCarZ() < thresholdZ)
					{
						lane[0].firstCar = car;
					}
					break;
				case -3:
					if (car.transform.position.z < lane[1].getNearCarZ() || lane[0].getNearCarZ() < thresholdZ)
					{
						lane[1].firstCar = car;
					}
					break;
				case 0:
					if (car.transform.position.z < lane[2].getNearCarZ() || lane[0].getNearCarZ() < thresholdZ)
					{
						lane[2].firstCar = car;
					}
					break;
				case 3:
					if (car.transform.position.z < lane[3].getNearCarZ() || lane[0].getNearCarZ() < thresholdZ)
					{
						lane[3].firstCar = car;
					}
					break;
				case 6:
					if (car.transform.position.z < lane[4].getNearCarZ() || lane[0].getNearCarZ() < thresholdZ)
					{
						lane[4].firstCar = car;
					}
					break;
				}
			}
		}
		// Snaps x to the nearest multiple of 3, so x = 4.4 gives lane 3. Base weights are
		// recomputed only when this changes.
		float roundedLane = Mathf.Round(this.transform.position.x / 3f) * 3f;
		if (myLane != roundedLane)
		{
			myLane = roundedLane;
			onLaneChange(myLane);
		}
		// Every lane's own weight is set before calculateWeight1 runs, because it adds up half the
		// own weights of the lanes it crosses.
		int j = 0;
		for (int count = lane.Length; j < count; j++)
		{
			lane[j].calculateWeight0(thresholdZ);
		}
		for (j = 0; j < lane.Length; j++)
		{
			lane[j].calculateWeight1(myLane, this);
		}
		// lowestThreatLane carries over from the last frame, so another lane is picked only when
		// its weight is strictly lower; on a tie the earlier choice stays.
		int k = 0;
		for (int count = lane.Length; k < count; k++)
		{
			if (lowestThreatLane.weight > lane[k].weight)
			{
				lowestThreatLane = lane[k];
			}
		}
		// Compares against the turn destination rather than the current x, so no new turn is
		// requested once the target lane is already set.
		if (lowestThreatLane.laneValue < turn_scr.getDestination())
		{
			turn_scr.turnLeft(true);
		}
		else if (lowestThreatLane.laneValue > turn_scr.getDestination())
		{
			turn_scr.turnRight(true);
		}
	}

	public void performAction()
	{
		// Finds the closest rival AI car ahead and behind by z, skipping this car's own state.
		Transform nearestAhead = null;
		Transform nearestBehind = null;
		for (int i = 0; i < StageMaster.current.listAIPlayer.Count; i++)
		{
			AI_CarState other = StageMaster.current.listAIPlayer[i];
			if (other != state)
			{
				if (other.pos.z > state.pos.z)
				{
					if (nearestAhead == null)
					{
						nearestAhead = other.ownerTrans;
					}
					else if (other.pos.z < nearestAhead.position.z)
					{
						nearestAhead = other.ownerTrans;
					}
				}
				else if (nearestBehind == null)
				{
					nearestBehind = other.ownerTrans;
				}
				else if (other.pos.z > nearestBehind.position.z)
				{
					nearestBehind = other.ownerTrans;
				}
			}
		}
		// In its own lane, weight = 80 − gap, so above 70 means a car less than 10 units past the
		// threshold. When activateCharge returns false, it tries shock, then main gun, then turbo
		// for id 3. All three share weaponCooldown.
		if (getLane((int)myLane).weight > 70f && !state.activateCharge())
		{
			if (state.equippedShock != null && state.equippedShock.isAvailable() && weaponCooldown < 0f)
			{
				weaponCooldown = 5f;
				state.equippedShock.use();
			}
			else if (state.equippedMaingun != null && state.equippedMaingun.isAvailable() && weaponCooldown < 0f)
			{
				weaponCooldown = 5f;
				state.equippedMaingun.use();
			}
			else if (state.id == 3 && state.equippedTurbo != null && state.equippedTurbo.isAvailable() && weaponCooldown < 0f)
			{
				weaponCooldown = 5f;
				state.equippedTurbo.use();
			}
		}
		// The main gun needs the nearest rival ahead within 100 units and in the same rounded
		// lane. A failed roll still waits 10 seconds.
		if (state.equippedMaingun != null && state.equippedMaingun.isAvailable() && cooldownMaingun < 0f && nearestAhead != null)
		{
			float aheadZ = nearestAhead.position.z;
			if (aheadZ > state.pos.z && aheadZ < state.pos.z + 100f)
			{
				float targetLane = Mathf.Round(nearestAhead.position.x / 3f) * 3f;
				if (targetLane == myLane)
				{
					float roll = Random.value;
					if (roll < chanceAssault)
					{
						state.equippedMaingun.use();
						cooldownMaingun = 20f;
					}
					else
					{
						cooldownMaingun = 10f;
					}
				}
			}
		}
		// The back gun targets a rival within 150 units behind and shares weaponCooldown with
		// shock and turbo.
		if (state.equippedBackgun != null && state.equippedBackgun.isAvailable() && weaponCooldown < 0f && nearestBehind != null)
		{
			float behindZ = nearestBehind.transform.position.z;
			if (behindZ < state.pos.z && behindZ > state.pos.z - 150f)
			{
				float roll = Random.value;
				if (roll < chanceAssault)
				{
					state.equippedBackgun.use();
					weaponCooldown = 20f;
				}
				else
				{
					weaponCooldown = 5f;
				}
			}
		}
		// The rocket only fires when the rival ahead is between 8 and 50 units away.
		if (state.equippedRocket != null && state.equippedRocket.isAvailable() && cooldownRocket < 0f && nearestAhead != null)
		{
			float rocketTargetZ = nearestAhead.position.z;
			if (rocketTargetZ > state.pos.z + 8f && rocketTargetZ < state.pos.z + 50f)
			{
				float roll = Random.value;
				if (roll < chanceAssault)
				{
					state.equippedRocket.use();
					cooldownRocket = 20f;
				}
				else
				{
					cooldownRocket = 5f;
				}
			}
		}
		// Picks whichever rival is closer along z, preferring the one behind on a tie. It rolls
		// only when that rival is within 10 units either way.
		if (state.equippedShock != null && state.equippedShock.isAvailable() && weaponCooldown < 0f)
		{
			Transform nearestCar = null;
			if (nearestAhead == null)
			{
				if (nearestBehind == null)
				{
					nearestCar = null;
				}
				else
				{
					nearestCar = nearestBehind;
				}
			}
			else if (nearestBehind == null)
			{
				nearestCar = nearestAhead;
			}
			else
			{
				float distAhead = Mathf.Abs(nearestAhead.position.z - base.transform.position.z);
				float distBehind = Mathf.Abs(nearestBehind.position.z - base.transform.position.z);
				nearestCar = ((!(distAhead < distBehind)) ? nearestBehind : nearestAhead);
			}
			if (nearestCar != null)
			{
				float nearZ = nearestCar.position.z;
				if (nearZ - 10f < state.pos.z && nearZ + 10f > state.pos.z)
				{
					float roll = Random.value;
					if (roll < chanceAssault)
					{
						state.equippedShock.use();
					}
					weaponCooldown = 5f;
				}
			}
			else
			{
				Debug.Log("near car is null");
			}
		}
		// While unshielded, a shield attempt is made every 5 seconds, succeeding with chance
		// chanceAssault.
		if (state.equippedShield != null && state.equippedShield.isAvailable() && cooldownShield < 0f && !state.isShielded)
		{
			shieldActiCount++;
			Debug.Log(shieldActiCount + "shield activated so far ********************");
			float roll = Random.value;
			if (roll < chanceAssault)
			{
				state.equippedShield.use();
			}
			cooldownShield = 5f;
		}
		float totalWeight = 0f;
		int k = 0;
		for (int count = lane.Length; k < count; k++)
		{
			totalWeight += lane[k].weight;
		}
		// With a clear road in the middle lane, weights are 10 + 5 + 0 + 5 + 10, plus 2.5 on each
		// outer lane for crossing, giving 35. Nitro switches on only while the sum is under 200.
		if (totalWeight < 200f)
		{
			if (state.equippedTurbo != null && state.equippedTurbo.isAvailable() && weaponCooldown < 0f)
			{
				state.equippedTurbo.use();
				weaponCooldown = 5f;
			}
			if (!state.isInNitro)
			{
				state.onActivateNitro(true);
			}
		}
		else
		{
			state.onActivateNitro(false);
		}
	}

	public void onLaneChange(float _lane)
	{
		int i = 0;
		for (int count = lane.Length; i < count; i++)
		{
			lane[i].resetBaseWeight(_lane);
		}
	}

	/// <summary>
	/// Values outside −6..6 fall back to lane 0. For example, 3 maps to index 3.
	/// </summary>
	public Lane getLane(int value)
	{
		if (value < -6 || value > 6)
		{
			return lane[0];
		}
		return lane[(value + 6) / 3];
	}

	public void doRandom()
	{
		// A positive deltaZ means the player is ahead, so this car is behind.
		float deltaZ = PlayerCar.instance.transform.position.z - state.pos.z;
		float distance = Mathf.Abs(deltaZ);
		bool isBehind = deltaZ > 0f;
		if (distance > 150f)
		{
			if (StageMaster.current.currentGameRule == CourseMission.GameRule.versusAIDeathMatch)
			{
				if (isBehind)
				{
					// In death match, a car far behind gets triple max speed and a car far ahead a
					// third of it, pulling it back toward the player.
					state.owner.currentMaxSpeed = state.owner.maxSpeed * 3f;
				}
				else
				{
					state.owner.currentMaxSpeed = state.owner.maxSpeed * 0.33f;
				}
			}
			isDoingRandom = true;
			moveCooldown -= Time.deltaTime;
			nitroCooldown -= Time.deltaTime;
			disruptionCooldown -= Time.deltaTime;
			followCooldown -= Time.deltaTime;
			boostItemCooldown -= Time.deltaTime;
			// Every 0.5 seconds: 40% chance to move right (left if already at 6), 40% to move left
			// (right if at −6), and 20% to stay.
			if (moveCooldown <= 0f)
			{
				myLane = Mathf.Round(this.transform.position.x / 3f) * 3f;
				float roll = Random.value;
				moveCooldown = 0.5f;
				if (roll < 0.4f)
				{
					if (myLane == 6f)
					{
						turn_scr.turnLeft(true);
					}
					else
					{
						turn_scr.turnRight(true);
					}
				}
				else if (roll < 0.8f)
				{
					if (myLane == -6f)
					{
						turn_scr.turnRight(true);
					}
					else
					{
						turn_scr.turnLeft(true);
					}
				}
			}
			if (disruptionCooldown <= 0f)
			{
				float disruptionRoll = Random.value;
				disruptionCooldown = 2f;
				// Speed ratio is capped at 1. At full speed with multiplier 0.2, the chance is
				// (0.5 − 0.25) × 0.2 = 0.05. Below half speed it is negative and never triggers. A
				// hit then splits 75% slow to speed 20, 20% spike and 5% landmine.
				float speedRatio = state.currentSpeed / state.owner.currentMaxSpeed;
				if (speedRatio > 1f)
				{
					speedRatio = 1f;
				}
				float disruptionChance = (0.5f * speedRatio + -0.25f) * disruptionMultiplier;
				if (disruptionRoll < disruptionChance)
				{
					float effectRoll = Random.value;
					if (effectRoll < 0.75f)
					{
						state.setSpeed(20f);
					}
					else if (effectRoll < 0.95f)
					{
						state.onSpike();
					}
					else
					{
						state.owner.onLandmine();
					}
				}
			}
			if (followCooldown <= 0f)
			{
				// Integer Random.Range excludes the upper bound, giving 2 to 4 seconds.
				followCooldown = Random.Range(2, 5);
				// Difficulty 1 gives a 0.9 chance of following.
				state.isFollowing_fake = Random.value < 0.5f + difficultyLevel * 0.4f;
			}
			if (boostItemCooldown <= 0f)
			{
				Debug.Log("behind and fake boost item");
				boostItemCooldown = 8f;
				// Difficulty 1 gives 0.25 every 8 seconds. At difficulty 0.5 or below the chance
				// is not positive, so it never fires.
				float boostChance = difficultyLevel * 0.5f - 0.25f;
				if (Random.value < boostChance)
				{
					state.onMapItemBooster();
				}
			}
			if (nitroCooldown <= 0f)
			{
				// A new wait of 2 to 9 whole seconds.
				nitroCooldown = Random.Range(2, 10);
				state.onActivateNitro(true);
				if (state.equippedTurbo != null && state.equippedTurbo.isAvailable() && weaponCooldown < 0f && isBehind)
				{
					Debug.Log("behind and use turbo");
					state.equippedTurbo.use();
					weaponCooldown = 5f;
				}
			}
		}
		else
		{
			isDoingRandom = false;
			state.isFollowing_fake = false;
		}
	}

	public void onMapBomb(string activator)
	{
		// Because of short-circuiting, activateCharge is only called on the 90% roll. Damage
		// applies when the roll fails or the charge returns false.
		float chargeChance = 0.9f;
		if (!(Random.value < chargeChance) || !state.activateCharge())
		{
			state.owner.takeDamageByRocket(activator, 45f, 100f);
		}
	}

	/// <summary>
	/// Scores one lane for the driver, where a lower weight means a better lane to be in.
	/// </summary>
	public class Lane
	{
		public float laneWeight;

		public Car firstCar;

		public float weight;

		public float ownWeight;

		public int laneValue;

		private AI_CarState state;

		public Lane(int value, AI_CarState s, AI_Driver d)
		{
			laneValue = value;
			state = s;
		}

		/// <summary>
		/// Cost of being this far from the car's current lane: 0, 5, 10, 12 or 15 for 0, 3, 6, 9 or
		/// 12 units. For example, from −6, lane 6 costs 15.
		/// </summary>
		public void resetBaseWeight(float lane)
		{
			if (lane == laneValue)
			{
				laneWeight = 0f;
			}
			else
			{
				float distance = Mathf.Abs(lane - laneValue);
				if (distance == 3f)
				{
					laneWeight = 5f;
				}
				else if (distance == 6f)
				{
					laneWeight = 10f;
				}
				else if (distance == 9f)
				{
					laneWeight = 12f;
				}
				else
				{
					laneWeight = 15f;
				}
			}
		}

		public void calculateWeight0(float posThreashold)
		{
			// The gap is capped at 80 and inverted. A car 30 units past the threshold in a lane
			// with base 5 scores 5 + 50 = 55. An empty lane scores just its base.
			float gap = getNearCarZ() - posThreashold;
			if (gap > 80f)
			{
				gap = 80f;
			}
			gap = 80f - gap;
			weight = laneWeight + gap;
			ownWeight = weight;
		}

		public void calculateWeight1(float playerLaneValue, AI_Driver driver)
		{
			// Adjacent lanes cross nothing; for lanes further away, half the own weight (without
			// crossing costs) of each lane in between is added, so blocked middle lanes make far
			// lanes costly.
			int laneSteps = (int)((playerLaneValue - laneValue) / 3f);
			// From lane 0 to lane 6: laneSteps = −2, direction = −1, and lane 3's own weight is
			// added at half.
			int stepCount = Mathf.Abs(laneSteps);
			if (stepCount <= 1)
			{
				return;
			}
			int direction = laneSteps > 0 ? 1 : -1;
			for (int i = 1; i < stepCount; i++)
			{
				Lane between = driver.getLane(laneValue + i * 3 * direction);
				weight += between.ownWeight * 0.5f;
			}
		}

		public float getNearCarZ()
		{
			if (firstCar == null)
			{
				// With no car, the lane reads as clear 9999 units ahead, which calculateWeight0
				// caps to no added cost.
				return state.pos.z + 9999f;
			}
			return firstCar.transform.position.z;
		}
	}
}
