/*
 * Holds the per-car race state shared by the car's components and forwards effects to whichever
 * controller owns the car. Each constructor records one owner kind (AI_Player, PlayerCar or
 * OpponentCar), sets carType and registers the state with NametagManager. Dispatch methods test
 * owner first and then player, or switch on carType; several of them do nothing for an
 * OpponentCar-owned state. setupStunAndTechPower turns integer stat levels into stun, damage,
 * shield and turbo values, and registerTech sorts equipped AI_Tech items into one slot per kind.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_CarState
{
	public int endX;
	/// <summary>
	/// The damage fields start at the base constants and are replaced by tech-scaled values in
	/// setupStunAndTechPower.
	/// </summary>
	public float dmgBackgun = baseDmgBackgun;
	public float dmgFrontgun = baseDmgFrontgun;
	public float dmgShock = baseDmgShock;
	public float dmgRocket = baseDmgRocket;
	/// <summary>
	/// This is the default kept by the AI_Player constructor; the other two constructors overwrite
	/// it.
	/// </summary>
	public AI_CarState.vehicleType carType = AI_CarState.vehicleType.AI_PLAYER;
	public bool isGrounded = true;
	public float followBoost = 1f;
	public float nitroBoost = 1f;
	public float chargeBoost = 1f;
	public float currentHP = 100f;
	public float maxHP = 100f;
	public const int baseDmgBackgun = 2;
	public const int baseDmgFrontgun = 25;
	public const int baseDmgShock = 30;
	public const int baseDmgRocket = 45;
	public NameTag nameTag;
	public string username;
	public int maxShieldHP;
	public float turboSpeed;
	public bool isFinished;
	public int id;
	public AI_Player owner;
	public PlayerCar player;
	public OpponentCar opponent;
	public bool isSpiked;
	public bool isInTurbo;
	public bool isInNitro;
	public bool isInvinceable;
	public bool isInCharge;
	public bool isFollowing;
	public bool isFollowing_fake;
	public bool isShielded;
	public float currentSpeed;
	public Vector3 pos;
	public GameObject hitSpark;
	public float techPower;
	public float stunPower;
	public float stunRocket;
	public float stunShock;
	public float stunMainGun;
	public float weaponStun;
	public float stunMeterMax;
	public float stunMeterCurrent;
	public float stunCooldown;
	public bool isDead;
	public bool isOnSmoke;
	public Transform ownerTrans;
	public AI_Tech equippedShock;
	public AI_Tech equippedTurbo;
	public AI_Tech equippedRocket;
	public AI_Tech equippedBackgun;
	public AI_Tech equippedShield;
	public AI_Tech equippedMaingun;
	public AI_Tech equippedHealth;
	public enum vehicleType
	{
		PLAYER,
		AI_PLAYER,
		PHOTON_PLAYER
	}
	/// <summary>
	/// Used for AI cars. Many dispatch methods below test for a non-null owner before anything
	/// else.
	/// </summary>
	public AI_CarState(AI_Player p, string mName, GameObject hitspark_canbenull)
	{
		owner = p;
		hitSpark = hitspark_canbenull;
		ownerTrans = p.transform;
		username = mName;
        NametagManager.instance.registerForTag(this);
	}
	public AI_CarState(PlayerCar p, string mName, GameObject hitspark_canbenull)
	{
		carType = vehicleType.PLAYER;
		player = p;
		hitSpark = hitspark_canbenull;
		ownerTrans = p.transform;
		username = mName;

		NametagManager.instance.registerForTag(this);
	}
	public AI_CarState(OpponentCar p, string mName, GameObject hitspark_canbenull)
	{
		carType = vehicleType.PHOTON_PLAYER;
		opponent = p;
		hitSpark = hitspark_canbenull;
		ownerTrans = p.transform;
		username = mName;
		NametagManager.instance.registerForTag(this);
	}
    
	/// <summary>
	/// The bump animation, spark, shield damage and speed change reach only an AI or player car; an
	/// OpponentCar state holds neither reference, so nothing happens.
	/// </summary>
	public void triggerBumpAni()
	{
		if (owner != null)
		{
			owner.anim.SetTrigger("bumpBehind");
		}else
            if (player != null)
   			player.anim.SetTrigger("bumpBehind");
	}
    
	public void playSpark()
	{
		if (owner != null)
		{
			owner.fXController.playSparkFront();
		}else
            if (player != null)
		player.fXController.playSparkFront();

	}
	public void damageShield(int dmg)
	{
		if (owner != null)
		{
			owner.damageShield(dmg);
		}
        else
            if (player != null)
		player.damageShield(dmg);
	}
	public void setSpeed(float s)
	{
		if (owner != null)
		{
			owner.setSpeed(s);
		}else
            if (player != null)
		player.setSpeed(s);
	}
	/// <summary>
	/// An AI car takes damage through its own AI_CarHP, with an empty source name. Every other
	/// state falls through to the CarHP singleton.
	/// </summary>
	public void takeDamage(float dmg)
	{
		if (owner) owner.carHp.decreaseHP(dmg, string.Empty);
		else CarHP.instance.decreaseHP(dmg);
	}
	/// <summary>
	/// Only PLAYER and AI_PLAYER are handled here; a PHOTON_PLAYER state ignores the hit. The
	/// rocket variant below follows the same rule.
	/// </summary>
	public void takeDamageShockwave(string source, float dmg, float stun)
	{
		if (carType == vehicleType.PLAYER)
		{
			player.takeDamageByShockWave(source, dmg, stun);
		}else
            if (carType == vehicleType.AI_PLAYER)
		{
			owner.takeDamageByShockWave(source, dmg, stun);
		}
	}
	public void takeDamageRockete(string source, float dmg, float stun)
	{
		if (carType == vehicleType.PLAYER)
		{
			player.takeDamageByRocket(source, dmg, stun);
		}else
            if (carType == vehicleType.AI_PLAYER)
		{
			owner.takeDamageByRocket(source, dmg, stun);
		}
	}
	/// <summary>
	/// Only the player car heals, through the CarHP singleton; AI and opponent states ignore this
	/// call.
	/// </summary>
	public void recoverHealth(float amount)
	{
		if (carType == vehicleType.PLAYER)
		{
			CarHP.instance.restoreHp(amount);
		}
	}
	public void onLandmine()
	{
		if (owner != null)
		{
			owner.onLandmine();
		}else{
			player.onLandmine();
		}
	}
	public void onSpike()
	{
		if (owner != null)
		{
			owner.onSpikes();
		}else{
			player.onSpikes();
		}
	}
	/// <summary>
	/// Only AI cars can charge. The method returns whatever onChargeWeapon reports, and false
	/// otherwise.
	/// </summary>
	public bool activateCharge()
	{
		if (owner != null)
		{
      		return owner.onChargeWeapon();
		}
        return false;
	}
	public void onActivateNitro(bool b)
	{
		// The player's tank (Nitrogen_scr) toggles, so it is pressed only when the state differs;
		// an AI car sets its AI_Nitro.
		if (carType == vehicleType.PLAYER)
		{
			if (isInNitro != b) player.nitro.onNitroButton();
		}else
            if (carType == vehicleType.AI_PLAYER)
		{
			owner.nitro.onActivate(b);
		}
	}
	public GameObject getHitSpark()
	{
		return hitSpark;
	}
	/// <summary>
	/// The isDead guard makes a repeated call do nothing, so the retire message, the delayed
	/// onDestroy coroutine (started with 10) and the player kill count each happen once per car.
	/// </summary>
	public void onDeath(bool isKilledByPlayer)
	{
		if (!isDead)
		{
			isDead = true;
			owner.sendFlying();
			StageMaster.current.KillPlayer.onEnter("One of the rival retired.");
			owner.StartCoroutine(owner.onDestroy(10));

			if (isKilledByPlayer)
			{
				MultiplayerFinish.PlayerKilled++;
			}
		}
	}
    /// <summary>
    /// Each item lands in the first slot whose check it passes, tested in the order shock, turbo,
    /// rocket, backgun, health, main gun, shield. A later item of the same kind replaces an earlier
    /// one, and an item passing no check is ignored.
    /// </summary>
    public void registerTech(AI_Tech[] tech)
	{
		foreach(AI_Tech t in tech)
		{
			if (t.isShock())
			{
				equippedShock = t;
			}else
				if (t.isTurbo())
			{
				equippedTurbo = t;
			}else
				if (t.isRocket())
			{
				equippedRocket = t;
			}else
				if (t.isBackGun())
			{
				equippedBackgun = t;
			}else
				if (t.isHealth())
			{
				equippedHealth = t;
			}else  
				if (t.isMainGun())
			{
				equippedMaingun = t;
			}else
				if (t.isShield())
			{
				equippedShield = t;
			}
		}
	}
	/// <summary>
	/// This sorts items the same way as the array overload, but first sets each item's owner to
	/// this state's AI_Player, which is null for player and opponent states.
	/// </summary>
	public void registerTech(List<AI_Tech> tech)
	{
		foreach(AI_Tech t in tech)
		{
			t.owner = owner;
			if (t.isShock())
			{
				equippedShock = t;
			}
			else if (t.isTurbo())
			{
				equippedTurbo = t;
			}
			else if (t.isRocket())
			{
				equippedRocket = t;
			}
			else if (t.isBackGun())
			{
				equippedBackgun = t;
			}
			else if (t.isHealth())
			{
				equippedHealth = t;
			}
			else if (t.isMainGun())
			{
				equippedMaingun = t;
			}
			else if (t.isShield())
			{
				equippedShield = t;
			}
		}
	}

	public void onMapItemRepair()
	{
		if (owner != null)
		{
			owner.onRepairButtonClick();
		}else
            if (player != null)
		{
			player.onRepairButtonClick();
		}
	}
	public void onMapItemBooster()
	{
		if (owner != null)
		{
			// The map booster passes 5 to setInvinceableCooldown on whichever of the AI or player
			// car is present.
			owner.setInvinceableCooldown(5f);
		}else
            if (player != null)
		{
			player.setInvinceableCooldown(5f);
		}
	}
	/// <summary>
	/// Both stat overloads read techPower and stunPower and defer to the int version.
	/// </summary>
	public void setupStunAndTechPower(CarStats stat)
	{
        setupStunAndTechPower(stat.techPower, stat.stunPower);
	}

    public void setupStunAndTechPower(AI_StatObject stat)
    {
        setupStunAndTechPower(stat.techPower, stat.stunPower);
    }

    /// <summary>
    /// Worked example with tech 10 and stun 4: stunMeterMax is 5 and the meter starts full,
    /// stunRocket is 14, stunMainGun is 3.5 and stunShock is 9. techPower is 1.0, so damage equals
    /// the base values except the backgun, which gives 1.5. maxShieldHP is (int)87.5, which is 87,
    /// and turboSpeed is 9.
    /// </summary>
    public void setupStunAndTechPower(int tech, int stun)
    {
        stunMeterMax = 1 + stun;
        stunMeterCurrent = stunMeterMax;

        stunPower = stun;
        stunRocket = 10 + stunPower;
        stunMainGun = (3 + stunPower) * 0.5f;
        stunShock = 5 + stunPower;


        // Each tech level adds 10% of base damage, so tech 0 makes every weapon damage value 0.
        techPower = 0.1f * tech;

        dmgBackgun = baseDmgBackgun * techPower * 0.75f;
        dmgFrontgun = baseDmgFrontgun * techPower;
        dmgShock = baseDmgShock * techPower;
        dmgRocket = baseDmgRocket * techPower;

        maxShieldHP = (int)(50 + (3.75f * tech));
        turboSpeed = 7f + (0.2f * tech);
        Debug.Log("stun shock " + this.stunShock);
    }
}
