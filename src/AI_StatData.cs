/*
 * Builds an AI opponent's stats and tech loadout. setup scales the car's default parameters by the
 * stat and tech multipliers and turns paired tech and usage arrays into AI_Tech entries. The
 * shorter constructors draw two distinct random techs from ids 0 to 5 and add repair as the third.
 * AI_Tech counts down uses and dispatches each use to its owner's handler by tech id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AI_StatObject
{
    public int id;
    public int topspeed;
    public int accel;
    public int health;
    public int nitro;
    public int stunPower;
    public int techPower;
    public float aiDifficulty = 0.5f;
    public List<AI_Tech> tech;
    public float chanceOfNukDodge = 0.5f;
    public float hpPercentage = 1f;

    public AI_StatObject(int carId, int[] tec, int[] usage, float statMultiplier, float techStunMultiplier, float _difficulty)
    {
        this.setup(carId, tec, usage, statMultiplier, techStunMultiplier, _difficulty);
        return;
    }

    public AI_StatObject(int carId, float statMultiplier, float techStunMultiplier, float _difficulty)
    {
        // The second tech is rerolled until it differs from the first. Turbo and shield get 4 uses
        // and others 20. Random.Range with ints excludes its maximum, so repair always gets 2
        // uses.
        int firstTech = UnityEngine.Random.Range(0, 6);
        int secondTech = UnityEngine.Random.Range(0, 6);
        while (secondTech == firstTech)
        {
            secondTech = UnityEngine.Random.Range(0, 6);
        }
        int firstUsage = ((firstTech == RaceInfo.KEY_TURBO) || (firstTech == RaceInfo.KEY_SHIELD)) ? 4 : 20;
        int[] tec = {firstTech, secondTech, RaceInfo.KEY_REPAIR};
        int[] usage = {firstUsage, ((secondTech == RaceInfo.KEY_TURBO) || (secondTech == RaceInfo.KEY_SHIELD)) ? 4 : 20, UnityEngine.Random.Range(2, 3)};
        this.setup(carId, tec, usage, statMultiplier, techStunMultiplier, _difficulty);
        return;
    }

    public AI_StatObject(int carId, float statMultiplier, float techStunMultiplier, float _difficulty, bool canHaveTurbo)
    {
        int firstTech = UnityEngine.Random.Range(0, 6);
        int secondTech = UnityEngine.Random.Range(0, 6);
        while (secondTech == firstTech)
        {
            secondTech = UnityEngine.Random.Range(0, 6);
        }
        // Without turbo, a turbo in the first slot becomes a rocket and one in the second becomes
        // a main gun. Usage is computed after the swap, so the replacement gets 20 uses.
        if (!canHaveTurbo)
        {
            if (firstTech == RaceInfo.KEY_TURBO)
            {
                firstTech = RaceInfo.KEY_ROCKET;
            }
            if (secondTech == RaceInfo.KEY_TURBO)
            {
                secondTech = RaceInfo.KEY_MAINGUN;
            }
        }
        int firstUsage = ((firstTech == RaceInfo.KEY_TURBO) || (firstTech == RaceInfo.KEY_SHIELD)) ? 4 : 20;
        int[] tec = {firstTech, secondTech, RaceInfo.KEY_REPAIR};
        int[] usage = {firstUsage, ((secondTech == RaceInfo.KEY_TURBO) || (secondTech == RaceInfo.KEY_SHIELD)) ? 4 : 20, UnityEngine.Random.Range(2, 3)};
        this.setup(carId, tec, usage, statMultiplier, techStunMultiplier, _difficulty);
        return;
    }

    /// <summary>
    /// Parameters are read by index: 0 top speed, 1 accel, 2 health, 3 nitro, 4 tech power and 5
    /// stun power. The first four use statMultiplier and the last two techStunMultiplier. Casting
    /// to int truncates, e.g. 155 times 0.9 gives 139. Health also uses hpPercentage, which is
    /// still 1 when a constructor calls setup. usage must be at least as long as tec.
    /// </summary>
    public void setup(int carId, int[] tec, int[] usage, float statMultiplier, float techStunMultiplier, float _difficulty)
    {
        this.id = carId;
        int[] parameters = CarInfo.listCarStatsDefault[this.id].getParameters();
        this.topspeed = (int)((float)parameters[0] * statMultiplier);
        this.accel = (int)((float)parameters[1] * statMultiplier);
        this.health = (int)((float)parameters[2] * statMultiplier * this.hpPercentage);
        this.nitro = (int)((float)parameters[3] * statMultiplier);
        this.techPower = (int)((float)parameters[4] * techStunMultiplier);
        this.stunPower = (int)((float)parameters[5] * techStunMultiplier);
        this.tech = new List<AI_Tech>();
        int i = 0;
        while (i < tec.Length)
        {
            // Owner is left null here, so it has to be set before use() dispatches.
            this.tech.Add(new AI_Tech(tec[i], usage[i], null));
            i++;
        }
        this.aiDifficulty = _difficulty;
    }
}

public class AI_Tech
{
    public int id;
    public int usage;
    public AI_Player owner;

    public AI_Tech(int _id, int usage, AI_Player _owner)
    {
        this.id = _id;
        this.usage = usage;
        this.owner = _owner;
    }

    public bool isAvailable()
    {
        return (this.usage > 0);
    }

    /// <summary>
    /// A use is spent before dispatch, so an id with no matching case still uses up a charge; at
    /// zero uses nothing happens.
    /// </summary>
    public void use()
    {
        if (this.usage <= 0)
        {
            return;
        }
        this.usage--;
        switch (this.id)
        {
            case RaceInfo.KEY_TURBO:
                this.owner.onTurboButtonClick();
                break;
            case RaceInfo.KEY_SHOCK:
                this.owner.onShockButtonClick();
                break;
            case RaceInfo.KEY_ROCKET:
                this.owner.onRocketButtonClick();
                break;
            case RaceInfo.KEY_SHIELD:
                this.owner.onShieldButtonClick();
                break;
            case RaceInfo.KEY_MAINGUN:
                this.owner.onMainGun();
                break;
            case RaceInfo.KEY_BACKGUN:
                this.owner.onBackGun();
                break;
            case RaceInfo.KEY_REPAIR:
                this.owner.onRepairButtonClick();
                break;
        }
    }

    public bool isTurbo()
    {
        return this.id == RaceInfo.KEY_TURBO;
    }

    public bool isShock()
    {
        return this.id == RaceInfo.KEY_SHOCK;
    }

    public bool isRocket()
    {
        return this.id == RaceInfo.KEY_ROCKET;
    }

    public bool isShield()
    {
        return this.id == RaceInfo.KEY_SHIELD;
    }

    public bool isMainGun()
    {
        return this.id == RaceInfo.KEY_MAINGUN;
    }

    public bool isBackGun()
    {
        return this.id == RaceInfo.KEY_BACKGUN;
    }

    public bool isHealth()
    {
        return this.id == RaceInfo.KEY_REPAIR;
    }

}
