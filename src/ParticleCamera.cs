/*
 * Each physics step, matches speed-line particles to the player car's speed. They are off at speed
 * 20 or below; above it, lifetime, particle speed, emission and stretch each follow a straight
 * line in speed.
 */
using UnityEngine;

public class ParticleCamera : MonoBehaviour {
	
	public ParticleSystemRenderer lineRenderer;
	public ParticleSystem linemotionEffect;
	
	void FixedUpdate() 
	{
		if (PlayerCar.instance == null) 
		{
			return;
		}
		
		float speed = PlayerCar.instance.getSpeed();
		if (speed <= 20f)
		{
			linemotionEffect.emissionRate = 0f;
		}
		else
		{
			 linemotionEffect.startLifetime = -0.006756f * speed + 1.17567f;
			linemotionEffect.startSpeed = 3.37839f * speed + 12.1621f;
			linemotionEffect.emissionRate = 0.67567f * speed + -7.5675f;
			lineRenderer.velocityScale = -0.0013513f * speed + 0.28513f;
		}
	}
	
}
