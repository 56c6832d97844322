/*
 * Tracks one car's nitro reserve once setUp supplies the maximum and the car state. It drains the
 * reserve while nitro is on and refills it otherwise, then shows the ratio on a slider.
 */
using UnityEngine;

public class Nitrogen_scr : MonoBehaviour {

	AI_CarState state;

	public float maxNitro;
	public float currentNitro;

	public UISlider nitroMeter;

	public void setUp(float nitroAmount, AI_CarState _state){
		maxNitro 	= nitroAmount;
		currentNitro = maxNitro;
		state 		= _state;
	}

	void LateUpdate(){
		if(state == null)
			return;
		if (state.isInNitro) {
			if(state.isInTurbo){
				currentNitro -= 10 * Time.deltaTime;
			}else{
				currentNitro -= 20 * Time.deltaTime;
			} 
			if(currentNitro < 0){
				currentNitro = 0;
				state.isInNitro = false;
			}
		}else{
			// Refill is maxNitro/15 per second, so an empty tank fills in 15 seconds, or 7.5
			// seconds in turbo.
			if(currentNitro < maxNitro){
				if(state.isInTurbo){
					currentNitro += maxNitro/15 * Time.deltaTime * 2;
				}else{
					currentNitro += maxNitro/15 * Time.deltaTime;
				}
				if(currentNitro > maxNitro)
					currentNitro = maxNitro;
			}
		}
		updateHud();
	}

	public void onNitroButton(){
		if (state.isInNitro) {
			state.isInNitro = false;
		} else if (state.isGrounded && !state.isSpiked) {
			state.isInNitro = true;
		}
	}

	void updateHud(){
		nitroMeter.value = currentNitro/maxNitro;
	}


}
