/*
 * Keeps this object turned toward its target every frame, picking up the player car's center point
 * once a player car exists.
 */
using UnityEngine;

public class AIHeliLook : MonoBehaviour {

	public F3DFXController weaponController;
	public Transform target;
	public Helicopter heli;
	private float coolDownTime = 0.0f;

	void Update () {
	
		if(target){
			Quaternion lookRot =  Quaternion.LookRotation( target.position - transform.position ) ;
			
			transform.rotation = lookRot;
		} else {
			
			if(PlayerCar.instance != null){
				target = PlayerCar.instance.CenterPoint;
			}
				
		}
	
	}
}
