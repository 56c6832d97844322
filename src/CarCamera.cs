/*
 * Drives the race camera. LateUpdate finds the non-player AI car with the greatest z, stores it in
 * StageMaster.current.leadingCar, and follows it when followFirstCar is set, otherwise the player.
 * onUpdate either snaps to a fixed finish offset and angle, or derives a height, z offset and
 * pitch from the followed car's speed and boost state. It lerps toward those values and adds
 * random shake. The z offset and pitch are carried between frames in lastZpos and lastXRotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarCamera : MonoBehaviour
{
  public bool followFirstCar = true;
  public float smoother = 1000;

  public Vector3 defaultPos = new Vector3(0, 8.8f, -6);
  private float defaultRotation = 35;
  public float turboY = 6;
  public float turboRotation = 32;
  private float maxSpeed = 100;

  public float ZPosAtMaxSpeed = -15;
  public float ZPosAtMinSpeed = -4;
  private float ZposAccelMax = -7;
  private float ZposAccelMin;

  public float lerpFactor = 2;

  public float accelTurbo;
  public float accelNitro;
  public float accelNorm;
  public float shakeRange;

  private float lastXRotation = 35;
  private float lastZpos;

  private Quaternion finalAngle = Quaternion.Euler(new Vector3(25, 0, 0));
  public bool isAutodriveAngle;
  public Vector3 FinishPos;
  public Vector3 FinishAngle;

  private float currentRotation;
  private float currentPos;

  public float variable;

  private float minSpeed;

  public float speedToReachMaxDistance;
  public float tempDis;

  private bool isSpeedJumped = false;

  private AudioListener audiolistener;

  private float m = 0;

  private bool lerp = false;

  void Awake()
  {
    lastZpos = transform.position.z;
    audiolistener = GetComponent<AudioListener>();
  }

  private float currentPlayerSpeed;
  private float s;
  private float tempSpeed;
  private float speedUsed;

  public void LateUpdate()
  {
    {
      AI_CarState leadingCar = null;
      for (int i = 0; i < StageMaster.current.listAIPlayer.Count; ++i)
      {
        var otherAI = StageMaster.current.listAIPlayer[i];
        //find out who is the leading car
        if (otherAI != PlayerCar.state)
        {
          // If the list holds only the player, the stored leadingCar keeps its previous value.
          if (leadingCar == null || otherAI.pos.z > leadingCar.pos.z)
          {
            leadingCar = otherAI;
          }
          
          StageMaster.current.leadingCar = leadingCar;
        }
      }

      //Default
      if (followFirstCar && StageMaster.current.leadingCar != null)
      {
        onUpdate(StageMaster.current.leadingCar, StageMaster.current.leadingCar.pos);
      }
      else if (PlayerCar.state != null)
      {
        onUpdate(PlayerCar.state, PlayerCar.state.pos);
      }
    }
  }

  public void onUpdate(AI_CarState state, Vector3 pos)
  {
    if (isAutodriveAngle)
    {
      // Finish view: x is 0, z comes from the player car plus FinishPos, and the passed state and
      // pos are ignored.
      transform.position = new Vector3(0, 0, PlayerCar.instance.transform.position.z) + FinishPos;
      transform.rotation = Quaternion.Euler(FinishAngle);
    }
    else
    {
      // Height and pitch reset to defaults each call. Only the turbo or invincible branch raises
      // them to turboY and turboRotation.
      currentPos = defaultPos.y;
      currentRotation = defaultRotation;

      var prevZpos = lastZpos;
      var accelUsing = accelNorm;
      lerpFactor = 2f;
      // Priority is turbo or invincible, then charge, then nitro, then following. In turbo, nitro
      // and charge each subtract 2 from the accel offset. Boosted states also raise lerpFactor to
      // 10 for faster tracking.
      if (state.isInTurbo || state.isInvinceable)
      {
        accelUsing = accelTurbo;
        if (state.isInNitro)
        {
          accelUsing -= 2f;
        }
        if (state.isInCharge)
        {
          accelUsing -= 2f;
        }
        lerpFactor = 10.0f;
        currentPos = turboY;
        currentRotation = turboRotation;
      }
      else if (state.isInCharge)
      {
        accelUsing = accelTurbo;
        if (state.isInNitro)
        {
          accelUsing -= 2f;
        }
        lerpFactor = 10.0f;
      }
      else if (state.isInNitro)
      {
        accelUsing = accelNitro - 3f;
        lerpFactor = 10f;
      }
      else if (state.isFollowing)
      {
        accelUsing = accelNorm - 2f;
        lerpFactor = 2f;
      }

      var wishPosY = pos.y + currentPos;
      // With minSpeed 0 and maxSpeed 100, a speed of 50 maps halfway between -4 and -15, giving
      // -9.5.
      var ZPosFromSpeed = evaluateZpos(minSpeed, maxSpeed, state.currentSpeed, ZPosAtMinSpeed, ZPosAtMaxSpeed);
      var ZPosFromAccel = evaluateZpos(0f, 1f, accelUsing, ZposAccelMin, ZposAccelMax);
      // The accel value is added directly as extra z offset, so -9.5 with an accel of 3 aims for
      // -6.5.
      var ZPosWishAccel = ZPosFromSpeed + accelUsing;
      // The blend weight is deltaTime × lerpFactor. At 60 fps with a factor of 10, each frame
      // moves about 17% of the remaining gap.
      var newZpos = Mathf.Lerp(prevZpos, ZPosWishAccel, Time.deltaTime * lerpFactor);
      var newYpos = Mathf.Lerp(base.transform.position.y, wishPosY, Time.deltaTime * lerpFactor);
      // Pitch moves at a rate of 1 per second toward 35 or turboRotation.
      var newXrotation = Mathf.Lerp(lastXRotation, currentRotation, Time.deltaTime);

      // Random.value lies in 0 to 1, so shake only pushes the camera right and up, by at most
      // shakeRange.
      Vector3 shake = new Vector3(Random.value * shakeRange, Random.value * shakeRange, 0f);
      // X stays at 0 but for the shake, keeping the camera on the road centreline.
      base.transform.position = new Vector3(0f, newYpos, pos.z + newZpos) + shake;
      lastZpos = newZpos;
      lastXRotation = newXrotation;
      base.transform.rotation = Quaternion.Euler(new Vector3(lastXRotation, 0f, 0f));
    }
  }

  private float evaluateZpos(float min, float max, float progress, float minResultZpos, float maxResultZpos)
  {
    // Progress outside min..max returns the matching end value. Inside, it maps linearly between
    // the two results.
    float resultRatio = 0;
    if (progress > max) return maxResultZpos;
    if (progress < min) return minResultZpos;
    resultRatio = (progress - min) / (max - min);
    return (resultRatio * (maxResultZpos - minResultZpos) + minResultZpos);
  }

  private Quaternion getAngle()
  {
    var currentSpeed = PlayerCar.instance.getSpeed();
    // Below 200, the pitch is 30 - 0.025 × speed, so 100 gives 27.5. At 200 the formula reaches
    // 25, matching finalAngle.
    if (currentSpeed >= 200)
    {
      return finalAngle;
    }
    else
      return Quaternion.Euler(new Vector3(-0.025f * currentSpeed + 30, 0, 0));
  }

  IEnumerator resetLerp()
  {
    // Clears lerp after a 3-second wait.
    yield return new WaitForSeconds(3);
    lerp = false;
  }

  public void notifyCarSpeedJump()
  {
    isSpeedJumped = true;
  }

  public void setShack(float range)
  {
    // Sets the shake amplitude that onUpdate applies on every frame.
    shakeRange = range;
  }
}
