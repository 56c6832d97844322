using UnityEngine;

/// <summary>
/// One car of the garage: its six stat levels, tuning points and repair state. Levels are what the
/// bars show (5 px a level, 40 levels on a normal bar, 45 for car 12, 60 for car 13); the Convert
/// functions turn a level into what the race uses. A point of TP buys one level (StateGauge).
/// </summary>
[System.Serializable]
public class CarStats
{
	public int id;

	public int topSpeed;
	public int engine;
	public int health;
	public int nitro;
	public int techPower;
	public int stunPower;

	/// <summary>Tuning points still free, and the car's number of TP slots.</summary>
	public int tpAvailable;
	public int maxTpAvailable;

	public bool isUnlocked;

	/// <summary>False from a wreck until the repair (CarInfo.repairTime[id] seconds, or diamonds).</summary>
	public bool isWorking = true;
	/// <summary>Epoch seconds (UTC) of the last wreck.</summary>
	public int timeCarBroken;

	public CarStats(int _id, int _topSpeed, int _engine, int _health, int _nitro, int _techPower, int _stunPower, int _maxTp, bool _isUnlocked)
	{
		id = _id;
		topSpeed = _topSpeed;
		engine = _engine;
		health = _health;
		nitro = _nitro;
		techPower = _techPower;
		stunPower = _stunPower;
		maxTpAvailable = _maxTp;
		tpAvailable = _maxTp;
		isUnlocked = _isUnlocked;
	}

	public CarStats makeACopy()
	{
		CarStats copy = new CarStats(id, topSpeed, engine, health, nitro, techPower, stunPower, maxTpAvailable, isUnlocked);
		copy.tpAvailable = tpAvailable;
		copy.isWorking = isWorking;
		copy.timeCarBroken = timeCarBroken;
		return copy;
	}

	/// <summary>
	/// Wrecking stamps the time (the repair clock runs from it); both ways the garage is saved, so a
	/// restart neither repairs nor breaks the car.
	/// </summary>
	public void setCarWorkingState(bool working)
	{
		isWorking = working;
		if (!working)
		{
			timeCarBroken = RushUtil.getTimeSinceEpoch();
		}
		SaveDataManager.saveAllCarStats();
	}

	/// <summary>gauge is StateGauge.GAUGE_*: 0 speed .. 5 stun power, 6 the free TP.</summary>
	public int getStat(int gauge)
	{
		switch (gauge)
		{
			case StateGauge.GAUGE_SPEED: return topSpeed;
			case StateGauge.GAUGE_ENGINE: return engine;
			case StateGauge.GAUGE_HEALTH: return health;
			case StateGauge.GAUGE_NITRO: return nitro;
			case StateGauge.GAUGE_TECHPOWER: return techPower;
			case StateGauge.GAUGE_STUNPOWER: return stunPower;
			case StateGauge.GAUGE_TPAVAILABLE: return tpAvailable;
		}
		return 0;
	}

	/// <summary>One level up paid with one TP (StateGauge checks the TP and the cap first).</summary>
	public void increaseStatByOne(int gauge)
	{
		if (addToStat(gauge, 1))
			tpAvailable--;
	}

	/// <summary>One level back down, giving its TP back.</summary>
	public void decreaseStatByOne(int gauge)
	{
		if (getStat(gauge) <= 0)
			return;
		if (addToStat(gauge, -1))
			tpAvailable++;
	}

	bool addToStat(int gauge, int amount)
	{
		switch (gauge)
		{
			case StateGauge.GAUGE_SPEED: topSpeed += amount; return true;
			case StateGauge.GAUGE_ENGINE: engine += amount; return true;
			case StateGauge.GAUGE_HEALTH: health += amount; return true;
			case StateGauge.GAUGE_NITRO: nitro += amount; return true;
			case StateGauge.GAUGE_TECHPOWER: techPower += amount; return true;
			case StateGauge.GAUGE_STUNPOWER: stunPower += amount; return true;
		}
		return false;
	}

	/// <summary>
	/// The six levels in the order AI_StatObject.setup reads them: speed, engine (accel), health,
	/// nitro, tech power, stun power.
	/// </summary>
	public int[] getParameters()
	{
		return new int[] { topSpeed, engine, health, nitro, techPower, stunPower };
	}

	//conversions from a stat level to race values (level 10 is a new car's usual level)

	/// <summary>Hit points: 150 at level 10, 300 at 40.</summary>
	public static int ConvertHp(int level)
	{
		return 100 + level * 5;
	}

	/// <summary>Top speed in MPH (the racers turn it into units a second): 140 at level 10, 260 at 40, 340 at 60.</summary>
	public static float ConvertSpeed(int level)
	{
		return 100f + level * 4f;
	}

	/// <summary>Multiplier of every gear's acceleration: 1 at level 10, 1.75 at 40.</summary>
	public static float ConvertAccel(int level)
	{
		return 0.75f + level * 0.025f;
	}

	/// <summary>Nitro tank, drained 20 a second: 100 (5 s) at level 10, 250 at 40.</summary>
	public static float ConvertNitro(int level)
	{
		return 50f + level * 5f;
	}

	public int getConvertedHp()
	{
		return ConvertHp(health);
	}

	public float getConvertedTopSpeed()
	{
		return ConvertSpeed(topSpeed);
	}

	public float getConvertedAccel()
	{
		return ConvertAccel(engine);
	}

	public float getConvertedNitro()
	{
		return ConvertNitro(nitro);
	}
}
