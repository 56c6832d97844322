/*
 * Holds an AI car's nitro amount, draining it while nitro is on and refilling it otherwise. setUp
 * must run before FixedUpdate.
 */
using UnityEngine;

public class AI_Nitro : MonoBehaviour
{
	private AI_CarState state;

	public float maxNitro;

	public float currentNitro;

	private void FixedUpdate()
	{
		if (state.isInNitro)
		{
			// Drains 20 per second, and switches nitro off when empty.
			currentNitro -= 20f * Time.deltaTime;
			if (currentNitro < 0f)
			{
				currentNitro = 0f;
				state.isInNitro = false;
			}
		}
		else if (currentNitro < maxNitro)
		{
			// Refills from empty to full in 15 seconds.
			currentNitro += maxNitro / 15f * Time.deltaTime;
			if (currentNitro > maxNitro)
			{
				currentNitro = maxNitro;
			}
		}
	}

	public void setUp(float nitroAmount, AI_CarState _state)
	{
		maxNitro = nitroAmount;
		currentNitro = maxNitro;
		state = _state;
	}

	public bool onActivate(bool b)
	{
		// Refuses while spiked, airborne or stopped, returning the resulting nitro state.
		if (state.isSpiked || !state.isGrounded || !state.owner.isMoving)
		{
			return false;
		}
		state.isInNitro = b;
		return state.isInNitro;
	}
}
