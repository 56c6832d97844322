/*
 * Tracks a car's hit points on its shared AI_CarState. restoreHp caps healing at maxHP. decreaseHP
 * halves damage taken while airborne, clamps HP at zero and hands death to AI_CarState.onDeath
 * with a killed-by-player flag.
 */
using System;
using UnityEngine;

public class AI_CarHP : MonoBehaviour
{
	public AI_CarState state;
	public void init(AI_CarState s, float maxHP)
	{
		state = s;
		state.maxHP = maxHP;
		state.currentHP = maxHP;
	}

	public void resetHP()
	{
		state.currentHP = state.maxHP;
	}

	public void restoreHp(float amount)
	{
		if (amount + state.currentHP > state.maxHP)
		{
			resetHP();
		}else{
			state.currentHP += amount;
		}
	}

	public bool decreaseHP(float amount, string source)
	{
		if (!state.isGrounded)
		{
			amount *= 0.5f;
		}
		Debug.Log("damage amount " + amount + " source" + source);
		state.currentHP -= amount;
		RaceInfo.hasnoDamageBonus = false;
		// Recomputed only when damage is taken. For example, 25 of 100 HP gives 0.25, so smoke
		// turns on.
		state.isOnSmoke = (state.currentHP/state.maxHP) < 0.3f;
		if (state.currentHP <= 0f)
		{
			if(source.Equals(PlayerCar.instance.gameObject.name))
			{
				Debug.Log("killed by player");
			}
			state.currentHP = 0f;
			state.onDeath(source.Equals(PlayerCar.instance.gameObject.name));
		}
		return state.isDead;
	}
}
