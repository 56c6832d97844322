/*
 * Drives the chasing helicopter. Each LateUpdate it fires volleys at the player, slides sideways
 * toward the player's x, drops obstacles at fixed x positions and keeps a z offset from the player
 * that it adjusts by the player's speed. The object starts hidden: enterHeli arms it with
 * heat-scaled weapon settings and starts it from behind, while exitHeli and getHit hide it again.
 * Helicopter.instance gives other code access.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour
{
    public Transform[] muzzles;
    public GameObject mObstacle;
    public Transform spawnPos;

    public float maxAcceleration = 10f;
    public float maxBreaking = -10f;
    private float speed = 20f;
    private float maxTurnSpeed = 2f;
    private float dropCounter = 0f;
    private float xVelocity = 0f;

    private int HASH_DIRECTION = Animator.StringToHash("direction");
    private Animator anim;


    private bool dropLandMine = true;
    public bool ShootBullet = true;

    private float dropCoolDown = 6;
    private float gunCoolDown = 6f;
    private float accuracy = 2f;
    private int gunShotCount = 20;

    public GameObject smoke;
    public GameObject heliDestroyed;
    public static Helicopter instance;
    public F3DFXController weaponController;

    public Transform pTransform;

    /// <summary>
    /// Seconds left before the next volley; it counts down only while the player is behind the
    /// helicopter.
    /// </summary>
    private float coolDownTime = 0f;
    private bool isHeliEntering = false;
    /// <summary>
    /// Offset along z from the player; each LateUpdate sets the helicopter's z to the player's z
    /// plus this.
    /// </summary>
    private float zPos = 0f;
    private float maxZPos = 80f;
    /// <summary>
    /// Seconds spent continuously at or below an offset of -20; reaching 5 sends the helicopter
    /// away.
    /// </summary>
    private float tailingCounter = 0;

    private bool isDamaged = false;
    private void Awake()
    {
        instance = this;
        // Deactivating right after registering keeps it hidden until reactivated; Start, and so
        // the Animator lookup, runs only on first activation.
        gameObject.SetActive(false);
    }

    private void Start()
    {
        anim = GetComponent<Animator>();
    }
    
    private void LateUpdate()
    {
        if (PlayerCar.instance == null)
        {
            return;
        }
        pTransform = PlayerCar.instance.transform;
        // Fires only while the player's z is below the helicopter's, shooting is allowed and no
        // vulcan burst is running; otherwise the cooldown pauses.
        if (pTransform.position.z < transform.position.z && ShootBullet && !weaponController.isShootingVulcan)
        {
            if (coolDownTime > 0f)
            {
                coolDownTime -= Time.deltaTime;
            }
            else
            {
                // Damage equals the stage's npcDamageMultiplier, since 2 × 0.5 = 1; a multiplier
                // of 1.5 gives 1.5.
                weaponController.HeliFire(gunShotCount,accuracy,2f * StageMaster.current.npcDamageMultiplier * 0.5f);
                coolDownTime = gunCoolDown;
            }
        }
        calculateZPos();
       

        calculateXVelocity();
        //drop land mine
        if (dropLandMine) { prepareDrop(); }
        //rotation fixed
        fixRotation();
        // X integrates the lateral velocity, y stays put, and z is pinned to the player's z plus
        // the offset.
        transform.position = new Vector3(transform.position.x + xVelocity * Time.deltaTime, transform.position.y, pTransform.position.z + zPos);
    }

    private void calculateXVelocity()
    {
        // Accelerates toward the player's x at 2 units per second squared. Because the limit is
        // checked before each step, speed can pass maxTurnSpeed by at most one frame's increment.
        if (pTransform.position.x > transform.position.x)
        {
            if (xVelocity < maxTurnSpeed)
            {
                xVelocity += Time.deltaTime * 2f;
            }
        }
        else
        {
            if (xVelocity > -maxTurnSpeed)
            {
                xVelocity -= Time.deltaTime * 2f;
            }
        }
        // Direction is normalised to roughly -1 to 1 for the animator.
        anim.SetFloat(HASH_DIRECTION, xVelocity / maxTurnSpeed);
    }

    public void enterHeli()
    {
        isHeliEntering = true;
        zPos = -30f;
        isDamaged = false;
        smoke.SetActive(false);
        // Higher heat shortens the drop and gun cooldowns, raises the shot count and passes a
        // smaller accuracy value; levels outside 0 to 5 keep the previous settings.
        switch (HeatDisplay.current.getHeatLevel())
        {
            case 0:
                dropCoolDown = 6f;
                gunCoolDown = 6f;
                gunShotCount = 20;
                accuracy = 2f;
                break;
            case 1:
                dropCoolDown = 6f;
                gunCoolDown = 6f;
                gunShotCount = 20;
                accuracy = 2f;
                break;
            case 2:
                dropCoolDown = 5f;
                gunCoolDown = 4f;
                gunShotCount = 20;
                accuracy = 2f;
                break;
            case 3:
                dropCoolDown = 4f;
                gunCoolDown = 3f;
                gunShotCount = 30;
                accuracy = 1.8f;
                break;
            case 4:
                dropCoolDown = 3f;
                gunCoolDown = 2f;
                gunShotCount = 40;
                accuracy = 1.5f;
                break;
            case 5:
                dropCoolDown = 2f;
                gunCoolDown = 1.5f;
                gunShotCount = 50;
                accuracy = 1.4f;
                break;
        }

    }

    private void calculateZPos()
    {
        float acceleration = 30f;
        
        if (!isHeliEntering)
        {
            float playerSpeed = PlayerCar.instance.getSpeed();
            if (isDamaged)
            {
                acceleration = -30f;
            }
            else
            {
                // Zero at a player speed of 55. Slower players let the helicopter pull ahead and
                // faster ones make it fall back: speed 75 gives about -10.9.
                acceleration = -0.54545f * playerSpeed + 30f;
            }
        }
        
      
        zPos += acceleration * Time.deltaTime; 

        // Hitting 80 clamps the offset and ends the entering phase, handing control to the
        // speed-based rule.
        if (zPos >= maxZPos)
        {
            zPos = maxZPos;
            isHeliEntering = false; // free movement mode
        }
        else if (zPos <= -20f)
        {
            tailingCounter += Time.deltaTime;
            if (tailingCounter >= 5f)
            {
                tailingCounter = 0f;
                exitHeli();
            }
        }
        else
        {
            // Any moment above -20 resets the count, so the 5 seconds must be continuous.
            tailingCounter = 0f;
        }
    }

    public void exitHeli()
    {
        gameObject.SetActive(false);
    }

    private void dropObj()
    {
        Instantiate(mObstacle, transform.position, Quaternion.identity);
    }

    private void fixRotation()
    {
        // Yaw follows x: at x = 6 the helicopter turns -20 degrees, and at x = -6 it turns +20.
        transform.rotation = Quaternion.Euler(0f, -3.333333f * transform.position.x, 0f);
    }

    private void prepareDrop()
    {
        dropCounter += Time.deltaTime;
        if (dropCounter >= dropCoolDown)
        {
            // Truncating x to tenths makes a due drop wait until the helicopter crosses -6, -3, 0,
            // 3 or 6. For example, x = 2.95 gives 29 and no drop, while the counter keeps growing.
            int xInTenths = (int)(transform.position.x * 10f);
            switch (xInTenths)
            {
                case -60:
                    dropCounter = 0f;
                    dropObj();
                    break;
                case -30:
                    dropCounter = 0f;
                    dropObj();
                    break;
                case 0:
                    dropCounter = 0f;
                    dropObj();
                    break;
                case 30:
                    dropCounter = 0f;
                    dropObj();
                    break;
                case 60:
                    dropCounter = 0f;
                    dropObj();
                    break;
            }
        }
    }

    public void getHit()
    {
        weaponController.Stop();
        // The destroy count and heat reward apply only if the helicopter is still active, so a hit
        // on a hidden one adds nothing, though the wreck effect still spawns.
        if (gameObject.activeSelf)
        {
            StageMaster.current.heliDestroyCount++;
            HeatDisplay.current.addHeatEXP(HeatDisplay.HELI_EXP);
        }
        GameObject killEffect =
            Instantiate(heliDestroyed, transform.position, Quaternion.identity) as GameObject;

        gameObject.SetActive(false);
    }
}
