/*
 * Casts short rays from the car's origin transforms and turns tagged hits into effects on the
 * shared AI_CarState: spike and mine penalties, bumps and shockwaves on traffic and police,
 * roadblock hits, map item pickups and the follow boost. Nothing runs before init supplies the
 * state. Update then refreshes the follow state each frame, while castRaySide and checkForObstacle
 * act only when called. lastCarHit persists between obstacle checks, so a wrecked car is pushed
 * once, not on every check while it stays in the ray.
 */
using UnityEngine;

public class AI_RayCaster : MonoBehaviour
{
    private const string TagPlayer = "Player";
    private const string TagCar = "car";
    private const string TagPolice = "police";
    private const string TagBlock = "CarBlock";
    private const string TagMark = "Mark";
    private const string TagSpike = "spike";
    private const string TagMine = "mine";
    private const string TagMapItem = "mapItem";
    private AI_CarState state;
    public Transform originBack;
    public Transform originBack_left;
    public Transform originBack_right;
    public Transform originCenter;
    public Transform originFront;
    private Car lastCarHit;

    public void init(AI_CarState s)
    {
        state = s;
    }

    private void Update()
    {
        if (state != null)
        {
            checkForFollowBoost();
        }
    }

    /// <summary>
    /// Probes one unit along world x, to the right for positive dir and to the left for negative,
    /// trying the center, front and back origins in turn. Only the first ray that hits is used, and
    /// a spike or mine is consumed and reported as null.
    /// </summary>
    public AI_RayCaster.HitInfo castRaySide(int dir)
    {
        AI_RayCaster.HitInfo result = null;
        RaycastHit hit;
        if (Physics.Raycast(originCenter.position, Vector3.right * dir, out hit, 1f, 11))
        {
            result = new AI_RayCaster.HitInfo(hit.collider.gameObject, hit.point);
            if (isColliderSpike(result))
            {
                result = null;
            }
        }
        else if (Physics.Raycast(originFront.position, Vector3.right * dir, out hit, 1f, 11))
        {
            result = new AI_RayCaster.HitInfo(hit.collider.gameObject, hit.point);
            if (isColliderSpike(result))
            {
                result = null;
            }
        }
        else if (Physics.Raycast(originBack.position, Vector3.right * dir, out hit, 1f, 11))
        {
            result = new AI_RayCaster.HitInfo(hit.collider.gameObject, hit.point);
            if (isColliderSpike(result))
            {
                result = null;
            }
        }
        return result;
    }

    /// <summary>
    /// Not a pure test: a spike or mine also applies its penalty and is sent Destroy, whatever the
    /// charge or invincibility state.
    /// </summary>
    public bool isColliderSpike(AI_RayCaster.HitInfo result)
    {
        bool isSpikeOrMine;
        if (result.go.tag.Equals("spike"))
        {
            state.onSpike();
            result.go.gameObject.SendMessage("Destroy");
            isSpikeOrMine = true;
        }
        else if (result.go.tag.Equals("mine"))
        {
            state.onLandmine();
            result.go.gameObject.SendMessage("Destroy");
            isSpikeOrMine = true;
        }
        else
        {
            isSpikeOrMine = false;
        }
        return isSpikeOrMine;
    }

    /// <summary>
    /// Looks ahead from the back origin over 1.5 plus deltaDis, e.g. 2 for a deltaDis of 0.5, and
    /// handles the first collider hit by its tag. Other tags are ignored.
    /// </summary>
    public void checkForObstacle(float deltaDis)
    {
        RaycastHit raycastHit;
        if (Physics.Raycast(this.originBack.position, Vector3.forward, out raycastHit, 1.5f + deltaDis, 11))
        {
            if (raycastHit.collider.tag.Equals("spike"))
            {
                // Charge or invincibility alone skips the penalty, as for every other hazard.
                if (!state.isInCharge && !state.isInvinceable)
                {
                    state.onSpike();
                }
                raycastHit.collider.gameObject.SendMessage("Destroy");
            }
            else if (raycastHit.collider.tag.Equals("mine"))
            {
                raycastHit.collider.GetComponent<Mine>().Destroy();
                if (!state.isInCharge && !state.isInvinceable)
                {
                    state.onLandmine();
                }
            }
            else if (raycastHit.collider.tag.Equals("car"))
            {
                // The Car component sits on the collider's parent.
                Car car = raycastHit.collider.transform.parent.GetComponent<Car>();
                if (car.isWrecked())
                {
                    // Only first contact with a wreck counts. Speed drops by 4, then the wreck
                    // gets a velocity change of 0.6 times the reduced speed, e.g. 27.6 after
                    // dropping from 50.
                    if (this.lastCarHit != car)
                    {
                        state.currentSpeed -= 4f;
                        car.hitByShockWave();
                        car.GetComponent<Rigidbody>().AddForceAtPosition(transform.forward * state.currentSpeed * 0.6f, raycastHit.point, ForceMode.VelocityChange);
                    }
                }
                else if (Mathf.Abs(car.transform.position.x - base.transform.position.x) < 0.5f)
                {
                    this.onHitNpcCar(car);
                }
                this.lastCarHit = car;
            }
            else if (raycastHit.collider.tag.Equals("police"))
            {
                this.onHitPolice(raycastHit.collider.transform.parent.GetComponent<PoliceCarV2>());
            }
            else if (raycastHit.collider.tag.Equals("CarBlock"))
            {
                this.onHitRoadblock(raycastHit.collider.transform.GetComponent<Roadblock>());
            }
            else if (raycastHit.collider.tag.Equals("mapItem"))
            {
                raycastHit.collider.GetComponent<MapItem>().Activate(this.state);
            }
        }
    }

    /// <summary>
    /// Spark, bump and the roadblock's own hit come first. Charge or invincibility takes no damage,
    /// and a charge adds to policeCharged; a shield absorbs the hit with damageShield(100).
    /// </summary>
    private void onHitRoadblock(Roadblock rBlock)
    {
        if (rBlock == null)
        {
            return;
        }
        rBlock.hitFromBehind();
        state.playSpark();
        state.triggerBumpAni();
        if (state.isInCharge || state.isInvinceable)
        {
            if (state.isInCharge)
            {
                StageMaster.current.policeCharged++;
                Debug.Log("police charged " + StageMaster.current.policeCharged);
            }
        }
        else if (state.isShielded)
        {
            state.damageShield(100);
        }
        else
        {
            // With CarInfo.selectedCar 11, a 65 percent roll skips the penalty; otherwise speed
            // falls to 20 and 20 damage is taken.
            if (CarInfo.selectedCar == 11 && Random.value < 0.65f)
            {
                return;
            }
            state.damageShield(0);
            state.setSpeed(20f);
            state.takeDamage(20f);
        }
    }

    /// <summary>
    /// Branches run in order: charge, invincibility or a wrecked car beats the selectedCar 11 roll,
    /// which beats the shield. Each of these shockwaves the car without slowing this one. Only a
    /// car that is equal or faster loses speed; a slower one gets just spark and bump.
    /// </summary>
    private void onHitNpcCar(Car car)
    {
        if (car == null)
        {
            return;
        }
        state.playSpark();
        state.triggerBumpAni();
        if (state.isInCharge || state.isInvinceable || car.isWrecked())
        {
            if (state.isInCharge)
            {
                StageMaster.current.carCharged++;
                Debug.Log("car charged " + StageMaster.current.carCharged);
            }
            car.hitByShockWave();
        }
        else if (CarInfo.selectedCar == 11 && Random.value < 0.65f)
        {
            state.damageShield(0);
            car.hitByShockWave();
        }
        else if (state.isShielded)
        {
            state.damageShield(100);
            car.hitByShockWave();
        }
        else if (state.currentSpeed >= car.currentSpeed)
        {
            if (state.carType == AI_CarState.vehicleType.PLAYER)
            {
                StageMaster.current.onSlowDown();
            }
            // Speed is saved before setSpeed so bumpFromBehind gets the impact speed. The new
            // speed is the other car's, floored at 20: 12 gives 20 and 35 gives 35. Damage of 5
            // applies only if bumpFromBehind returns true.
            float speed = state.currentSpeed;
            state.setSpeed((car.currentSpeed >= 20f) ? car.currentSpeed : 20f);
            if (car.bumpFromBehind(speed))
            {
                state.takeDamage(5f);
            }
        }
    }

    /// <summary>
    /// Follows the same branch order as onHitNpcCar, but the police car is wrecked instead, and a
    /// charge counts only a car not already wrecked.
    /// </summary>
    private void onHitPolice(PoliceCarV2 car)
    {
        if (car == null)
        {
            return;
        }
        state.triggerBumpAni();
        state.playSpark();
        if (car.isWrecked() || state.isInCharge || state.isInvinceable)
        {
            if (state.isInCharge && !car.isWrecked())
            {
                StageMaster.current.policeCharged++;
                Debug.Log("police charged " + StageMaster.current.policeCharged);
            }
            car.onWreck();
        }
        else if (CarInfo.selectedCar == 11 && Random.value < 0.65f)
        {
            state.damageShield(0);
            car.onWreck();
        }
        else if (state.isShielded)
        {
            if (!car.isWrecked())
            {
                StageMaster.current.shieldKillcount++;
            }
            state.damageShield(100);
            car.onWreck();
        }
        else if (state.currentSpeed >= car.getSpeed())
        {
            if (state.carType == AI_CarState.vehicleType.PLAYER)
            {
                StageMaster.current.onSlowDown();
            }
            // Unlike traffic, 5 damage is always taken here, and bumpFromBehind gets the speed
            // before setSpeed lowers it.
            state.takeDamage(5f);
            car.bumpFromBehind(state.currentSpeed);
            state.setSpeed((car.currentSpeed >= 20f) ? car.currentSpeed : 20f);
        }
    }

    /// <summary>
    /// Casts rays 90 ahead from the back, back-left and back-right origins, and the first that hits
    /// anything decides. A non-car hit on the center ray therefore means not following, even if a
    /// side ray would see a car. Following gives a boost of 1.3, or 1.95 for selectedCar 1 or 10;
    /// otherwise the boost is 1.
    /// </summary>
    public void checkForFollowBoost()
    {
        int dis = 90;
        // The early return clears only isFollowing and leaves followBoost at its last value.
        if (!state.isGrounded || !Countdown.isGreenLighted)
        {
            state.isFollowing = false;
            return;
        }
        RaycastHit hit;
        if (Physics.Raycast(originBack.position, Vector3.forward, out hit, (float)dis, 11))
        {
            if (hit.collider.tag.Equals("car") || hit.collider.tag.Equals("police"))
            {
                state.isFollowing = true;
            }
            else
            {
                state.isFollowing = false;
            }
        }
        else if (Physics.Raycast(originBack_left.position, Vector3.forward, out hit, (float)dis, 11))
        {
            if (hit.collider.tag.Equals("car") || hit.collider.tag.Equals("police"))
            {
                state.isFollowing = true;
            }
            else
            {
                state.isFollowing = false;
            }
        }
        else if (Physics.Raycast(originBack_right.position, Vector3.forward, out hit, (float)dis, 11))
        {
            if (hit.collider.tag.Equals("car") || hit.collider.tag.Equals("police"))
            {
                state.isFollowing = true;
            }
            else
            {
                state.isFollowing = false;
            }
        }
        else
        {
            state.isFollowing = false;
        }
        float followBoost = 1f;
        if (state.isFollowing)
        {
            followBoost = 1.3f;
            if (CarInfo.selectedCar == 1 || CarInfo.selectedCar == 10)
            {
                followBoost *= 1.5f;
            }
        }
        else
        {
            followBoost = 1f;
        }
        state.followBoost = followBoost;
    }

    public class HitInfo
    {
        public GameObject go;
        public Vector3 hitPos;
        public HitInfo(GameObject g, Vector3 pos)
        {
            this.hitPos = pos;
            this.go = g;
        }
    }
}
