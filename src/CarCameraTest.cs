/*
 * Keeps the camera trailing the player car after each frame's movement: height tracks the car plus
 * defaultPos.y, depth eases toward a speed-dependent point behind it, and x stays 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarCameraTest : MonoBehaviour {

    public Vector3 defaultPos = new Vector3(0f,8.8f,-6f);
	// Use this for initialization
	void Start () {
	
	}
    public float variable;
    public float speedToReachMaxDistance;
    public float tempDis;
    float m;

    public float smoother = 1f;
    bool lerp;


    Quaternion finalAngle = Quaternion.Euler( new Vector3(25f, 0, 0));
    float currentPlayerSpeed;

	// Update is called once per frame
	void LateUpdate () {
        transform.position = getNewPos();
	}

    Vector3 getNewPos() {
        float newZ = 0;
        float newY = PlayerCar.instance.transform.position.y + defaultPos.y;
        float speed = PlayerCar.instance.getSpeed() * 3.6f;

        // Target is 5 units plus 0.027 per speed unit behind the car, e.g. speed 100 gives 7.7; a
        // factor of 1 or more (deltaTime of at least 1/30) snaps straight to it.
        newZ = Mathf.Lerp( transform.position.z , PlayerCar.instance.transform.position.z + (-0.027027f * speed + -5f), Time.deltaTime*30f );
        
        currentPlayerSpeed = PlayerCar.instance.getSpeed();

        return new Vector3(0, newY, newZ);
    }

    Quaternion getAngle() {
        float speed = PlayerCar.instance.getSpeed();

        if (speed >= 200f ) {
            return finalAngle;
        }else {
            // Pitch goes from 30 degrees at rest to 25 at 200, meeting finalAngle without a jump.
            return Quaternion.Euler(new Vector3(-0.025f * speed + 30f, 0, 0));
        }

    }

    IEnumerator resetLerp() {
        yield return new WaitForSeconds(3f);
        lerp = false;
    }
}
