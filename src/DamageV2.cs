/*
 * Damage object that destroys itself once it activates, spawning Effect for 3 seconds and, if
 * Explosive, hitting everything within ExplosionRadius. Start ignores collisions with the owner's
 * collider and starts the timer. Update calls Active once TimeActive seconds have passed, but only
 * while HitedActive is false or TimeActive is positive.
 */
using UnityEngine;

public class DamageV2 : DamageBase {
	
	public bool Explosive;
	public float ExplosionRadius = 20;
	public float ExplosionForce = 1000;
	public float TimeActive = 0;
	public bool HitedActive = true;
	
	
	private float startTime = 0;

	void Start(){
		// With no owner collider, startTime stays 0 and the delay counts from game start.
		if(!Owner || !Owner.GetComponent<Collider>()){
			return;
		}
		Physics.IgnoreCollision(GetComponent<Collider>(), Owner.GetComponent<Collider>());
		startTime = Time.time;
	}
	
	void Update()
	{
		// With HitedActive true and TimeActive 0, this timer never fires.
		if(!this.HitedActive || this.TimeActive > 0) {
			if(Time.time >= this.startTime + this.TimeActive) {
				this.Active();
			}
		}
	}
	
	public void Active() {
		if(this.Effect) {
			var effect = (GameObject)Instantiate(this.Effect, this.transform.position, this.transform.rotation);
			Destroy(effect, 3);
		}
		
		if(this.Explosive) {
			this.ExplosionDamage();
		}
		
		Destroy(this.gameObject);
	}
	
	private void ExplosionDamage()
	{
		// A target with several colliders in the sphere takes damage once per collider.
		var colliders = Physics.OverlapSphere(this.transform.position, this.ExplosionRadius);
		for (int i = 0; i < colliders.Length; i++)
		{
			Collider nearby = colliders[i];
			if (!nearby)
			{
				continue;
			}
			DamageManager targetManager = nearby.gameObject.GetComponent<DamageManager>();
			if (targetManager)
			{
				targetManager.ApplyDamage(this.Damage);
			}
			if (nearby.GetComponent<Rigidbody>())
			{
				// An upwards modifier of 3 lifts the push on bodies in range.
				nearby.GetComponent<Rigidbody>().AddExplosionForce(this.ExplosionForce, this.transform.position, this.ExplosionRadius, 3.0f);
			}
		}
	}
	
	private void NormalDamage(Collision collision)
	{
		DamageManager targetManager = collision.gameObject.GetComponent<DamageManager>();
		if (targetManager)
		{
			targetManager.ApplyDamage(this.Damage);
		}
	}
	
	private void NormalDamage(Collider collider)
	{
		DamageManager targetManager = collider.gameObject.GetComponent<DamageManager>();
		if (targetManager)
		{
			targetManager.ApplyDamage(this.Damage);
		}
	}
}
