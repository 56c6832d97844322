/*
 * Traffic car that moves along z at currentSpeed. With a car ahead set, it slows toward that car's
 * speed. Otherwise it speeds back up toward baseSpeed and lets CarTurn steer. Every kind of hit
 * ends in hitByShockWave, which counts the kill only while the car is not yet wrecked, then frees
 * the rigidbody and throws it; while flying, the shadow trails and fades with height.
 * resetCarParameters readies the car for reuse with a random speed, a frozen rigidbody and a
 * random model.
 */
using UnityEngine;

public class Car : Vehicle
{
  /// <summary>
  /// Serves both as the lowest spawn speed and as the deceleration per second behind a slower car.
  /// </summary>
  private const int minSpeed = 5;

  public bool isMoving = true;
  private float baseSpeed = 40;
  public float currentSpeed = 40;
  public int currentLane = 0;
  private Car carAhead = null;
  public Transform carModel;
  public GameObject[] listCarModel;
  public RayCaster rayCaster;
  public GameObject fxFire;

  private int mode = 0;
  private bool isSentFlying = false;
  private CarTurn carturn;

  public Transform shadow;
  private bool isResetCalled = false;

  public bool forceStaight = false;

  void Awake()
  {
    carturn = GetComponent<CarTurn>();
    // Resetting from the current position happens only if resetCarParameters has not already run,
    // so a car placed by its spawner before waking keeps that setup.
    if (!isResetCalled)
    {
      resetCarParameters(transform.position);
    }
  }

  private float lastBumpTime;

  void Update()
  {
    if (isSentFlying)
    {
      shadow.position = new Vector3(transform.position.x + 0.12f, 0.1f, transform.position.z);
      shadow.rotation = Quaternion.Euler(new Vector3(-90, carModel.rotation.eulerAngles.y, 0));

      // Alpha is 1 - 0.1 × height: at y = 5 it is 0.5, and at y = 10 it reaches 0.
      float alpha = -0.1f * carModel.position.y + 1;
      shadow.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, alpha));
    }
    else
    {
      if (carAhead != null)
      {
        // The car slows by 5 per second only while faster than the car ahead, so it settles at or
        // just under that speed, never below 0.
        if (currentSpeed > carAhead.currentSpeed)
        {
          currentSpeed -= minSpeed * Time.deltaTime;
          if (currentSpeed < 0)
          {
            currentSpeed = 0;
          }
        }
        float tempZ = transform.position.z + Time.deltaTime * currentSpeed;
        // y is forced to 0 so the car stays on the road plane.
        transform.position = new Vector3(transform.position.x, 0, tempZ);
      }
      else
      {
        if (currentSpeed < baseSpeed)
        {
          // Gains 1 unit per second until it reaches baseSpeed 40. Steering is updated only in
          // this free-running branch.
          currentSpeed += Time.deltaTime;
        }
        carturn.getUpdated();
        float tempZ = transform.position.z + Time.deltaTime * currentSpeed;
        transform.position = new Vector3(transform.position.x, 0, tempZ);
      }
      shadow.rotation = Quaternion.Euler(new Vector3(-90, carModel.rotation.eulerAngles.y, 0));
    }
  }

  public bool bumpFromSide(int side, Vector3 hitPos)
  {

    // A side bump wrecks the car unless it is already flying. The result is always false.
    if (!isSentFlying)
    {
      hitByShockWave();
    }

    return false;

  }

  public bool bumpFromBehind(float newSpeed)
  {
    {
      // Bumps within 2 seconds of the last accepted one are ignored and return false.
      if (Time.timeSinceLevelLoad - lastBumpTime > 2f)
      {
        // Example: a bump at 90 against a car doing 45 gives 90 - 40 = 50 > 45, so the car is
        // wrecked. A bump at 80 gives 40, so the car is instead pushed to 80. Only the push path
        // starts the 2-second cooldown.
        if (newSpeed - 40f > currentSpeed)  // positive overtake == going to explode
        {
          Debug.Log("bumpfrombehind: " + newSpeed + "/" + currentSpeed);
          hitByShockWave();
        }
        else
        {
          rayCaster.isTurnCar = true;
          Debug.Log("bumped from behind");
          lastBumpTime = Time.timeSinceLevelLoad;
          currentSpeed = newSpeed;
          // The int overload of Random.Range excludes its upper bound, so pool sounds 58 to 62 are
          // used.
          AudioSource sfx = F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[Random.Range(58, 63)], transform.position, null);
          if (sfx != null)
          {
            sfx.volume = 0.75f;
            sfx.Play();
          }
        }

        return true;
      }
    }
    return false;
  }

  public float followSpeed(float s)
  {
    // Closes a deltaTime share of the gap without storing it. For example, s = 50, speed 40 and dt
    // 0.02 return 40.2.
    float diff = s - currentSpeed;
    return currentSpeed + Time.deltaTime * diff;
  }

  public float getSpeed()
  {
    return currentSpeed;
  }

  public void hitByShockWave()
  {
    // Goal, combo, heat and destroy counters rise only on the first hit. Repeat hits still replay
    // the physics and sound.
    if (!isWrecked())
    {
      if (StageMaster.current.cCounter != null)
      {
        StageMaster.current.cCounter.addGoalCount();
      }
      ComboDisplay.instance.hit();
      HeatDisplay.current.addHeatEXP(1);
      StageMaster.current.carDestroyCount++;
    }
    fxFire.SetActive(true);
    isSentFlying = true;
    rayCaster.enabled = false;
    // Lifting the FreezeAll set at reset lets physics throw the car. Its sideways speed is a
    // random integer from -5 to 4, and it keeps its forward speed.
    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-5,5), 0, currentSpeed);
    GetComponent<Rigidbody>().AddExplosionForce(500, new Vector3(transform.position.x - 0.2f, 0, transform.position.z - 0.5f), 500);
    AudioSource sfx = F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[Random.Range(58, 63)], transform.position, null);
    if (sfx != null)
    {
      sfx.volume = 0.75f;
      sfx.Play();
    }
  }

  public void damageShield()
  {
    // Weapon counters must be checked before hitByShockWave, since after that call isWrecked is
    // true.
    if (!isWrecked())
    {
      StageMaster.current.shieldKillcount++;
    }
    hitByShockWave();
  }

  public void damageBackgun()
  {
    if (!isWrecked())
    {
      StageMaster.current.backgunKillcount++;
    }
    hitByShockWave();
  }

  public void damageFrontgun()
  {
    if (!isWrecked())
    {
      StageMaster.current.frontgunKillcount++;
    }
    hitByShockWave();
  }

  public void slowDown(Car _carAhead)
  {
    Debug.Log("slowing down");
    // Only stores the car. Update then brakes behind it and skips steering.
    carAhead = _carAhead;
  }

  public Car getCarAhead()
  {
    return carAhead;
  }

  public void hitCarAhead(Car _carAhead)
  {
    if (_carAhead != null)
    {
      // The car drops to 3 below a slower car ahead, floored at 0. The animation plays for any
      // non-null car.
      if (_carAhead.currentSpeed < currentSpeed)
      {
        currentSpeed = _carAhead.currentSpeed - 3;
        if (currentSpeed < 0)
        {
          currentSpeed = 0;
        }
      }
      GetComponent<Animation>().Play();
    }
  }

  public void resetCarParameters(Vector3 initPos)
  {
    // The lane is x truncated toward zero, so -1.7 gives lane -1.
    currentLane = (int)initPos.x;

    var playerSpeed = PlayerCar.instance.getSpeed();
    //speedFactor between 0.0f to 1.0f
    var speedFactor = Random.value;
    // Speed is uniform between 0 and npcMaxSpeed, raised to at least 5. While the player is
    // invincible, it is fixed at 40% of the maximum.
    currentSpeed = CarGenerator.npcMaxSpeed * speedFactor;

    if (currentSpeed < minSpeed)
    {
      currentSpeed = minSpeed;
    }

    if (PlayerCar.state.isInvinceable)
      currentSpeed = CarGenerator.npcMaxSpeed * 0.4f;

    shadow.localPosition = new Vector3(0.12f, 0.1f, 0);

    shadow.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
    isResetCalled = true;
    // Keeps the reused car out of physics until it is next wrecked.
    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
    transform.position = initPos;
    transform.rotation = Quaternion.identity;
    fxFire.SetActive(false);
    if (rayCaster != null)
    {
      rayCaster.enabled = true;
      rayCaster.reset();
    }
    if (carturn != null)
    {
      carturn.resetTurning();
    }
    isSentFlying = false;
    activateModelRandom();
    gameObject.SetActive(true);
  }

  public void setRigidVelocity(Vector3 velo)
  {
    GetComponent<Rigidbody>().velocity += velo;
  }

  public bool isWrecked()
  {
    return isSentFlying;
  }

  public void activateModelRandom()
  {
    // Hides every model, then shows one at a random index from 0 to Length - 1.
    foreach (var model in listCarModel)
    {
      model.SetActive(false);
    }
    listCarModel[Random.Range(0, listCarModel.Length)].SetActive(true);
  }
}
