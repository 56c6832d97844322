/*
 * Moves a car sideways toward lane centres at x = -6, -3, 0, 3 and 6. turnLeft and turnRight
 * choose a target lane. executeTurn returns the car's next x, scaled by Time.deltaTime: the
 * steering angle first ramps toward full lock, then a damped approach settles exactly on the
 * target. endX is mirrored into AI_CarState.endX, and during a turn a side raycast handles mines,
 * cars, police and map items.
 */
using System;
using UnityEngine;

public class AI_CarTurn : MonoBehaviour
{
	private float t;
	private bool isTurning;
	private AnimationCurve currentCurve;
	private float currentX;
	private float tempX;
	private float startX;
	private float endX;
	private int dir;
	private bool isBackingUp;
	private float turnTime;
	private float maxT = 1f;
	private float totalTimeCount = 1f;
	private int countDirection = 1;
	public Animator anim;
	private int ID_CAR_DIRECTION = Animator.StringToHash("direction");
	private AI_RayCaster raycaster;
	private AI_CarState state;
	private float maxAngle = 18f;
	public float slidefactor = 0.5f;

	private int steeringDir;
	private float steeringAngle;
	private bool isSteeringStraight;
	public float xzSpeedFactor = 2f;
	/// <summary>
	/// init must run before any turn. It fetches the AI_RayCaster on the same object and uses the
	/// car's current x as both start and target.
	/// </summary>
	public void init(AI_CarState s)
	{
		raycaster = GetComponent<AI_RayCaster>();
		state = s;

		startX = state.pos.x;
		tempX = state.pos.x;
		endX = state.pos.x;
		state.endX = (int)endX;
	}
	public float getLanePos()
	{
		return endX;
	}
	/// <summary>
	/// Casts a ray toward the steering side. A mine triggers the landmine effect and is sent
	/// Destroy. Another car is bumped the opposite way. A police car whose bumpFromSide returns
	/// false makes this car turn back. Network opponents skip the check entirely.
	/// </summary>
	private void checkCollision(int dir)
	{
		if (state.carType == AI_CarState.vehicleType.PHOTON_PLAYER)
        {
            return;
        }
		AI_RayCaster.HitInfo hInfo = raycaster.castRaySide(dir);

		if (hInfo != null)
		{
			if (hInfo.go.tag.Equals("mine"))
			{
				state.onLandmine();
				hInfo.go.SendMessage("Destroy");
			}else
				if (hInfo.go.transform.parent != null)
			{
                if (hInfo.go.transform.parent.tag.Equals("car"))
                {
                    Car car = hInfo.go.transform.parent.GetComponent<Car>();
                    if (car == null)
                    {
                        return;
                    }
					car.bumpFromSide(-dir, hInfo.hitPos);
				}else
					if (hInfo.go.transform.parent.tag.Equals("police"))
				{
					PoliceCarV2 police = hInfo.go.transform.parent.GetComponent<PoliceCarV2>();
					if (police == null)
					{
						return;
					}
					if (police.bumpFromSide(-dir))
					{
						return;
					}else{
						transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
						if (dir == 1)
						{
							turnLeft(true);
						}else{
							turnRight(true);
						}
					}
				}else
					if (hInfo.go.tag.Equals("mapItem"))
				{
					hInfo.go.GetComponent<MapItem>().Activate(state);
				}
			}
		}
	}
	/// <summary>
	/// A first turn, or a change of direction, targets the next lane right of the current x. If the
	/// last turn was also rightward, 3 is added to the existing target instead. The call is ignored
	/// once the target is 6 or more.
	/// </summary>
	public void turnRight(bool b)
	{
		if (endX < 6f)
		{
			isSteeringStraight = false;
			startX = transform.position.x;
			if (steeringDir != 1)
			{
				steeringAngle = 0f;
				endX = findNearEndPos(1);
			}else{
				endX += 3f;
			}
			state.endX = (int)endX;
			steeringDir = 1;
			isTurning = true;
		}
	}
	public void turnLeft(bool b)
	{
		if (endX > -6f)
		{
			startX = transform.position.x;
            isSteeringStraight = false;
            if (steeringDir != -1)
			{
				steeringAngle = 0f;
				endX = findNearEndPos(-1);
			}else{
				endX -= 3f;
			}
			state.endX = (int)endX;
			steeringDir = -1;
			isTurning = true;
		}
	}
    /// <summary>
    /// Example: at x = 1.2, going left gives 0 and going right gives 3. A car exactly on 0 gets -3
    /// going left and 3 going right.
    /// </summary>
    public int findNearEndPos(int dir)
    {
        float x = transform.position.x;

        if (dir == -1)
        {
            if (x > 3f)
            {
                return 3;
            }else
                if (x > 0f)
            {
                return 0;
            }else
                if (x > -3f)
            {
                return -3;
            }else{
                return -6;
            }
        }else{
            if (x < -3f)
            {
                return -3;
            }
            else
            if (x < 0f)
            {
                return 0;
            }else
                if (x < 3f)
            {
                return 3;
            }else{
                return 6;
            }
        }
    }
	public float executeTurn(bool b)
	{
        if (!isTurning)
        {
            anim.SetFloat(ID_CAR_DIRECTION, 0f);
            return endX;
        }
        // Beyond ±6.5 the turn is cancelled and the target is snapped to the nearer edge lane.
        if (state.pos.x < -6.5f || state.pos.x > 6.5f)
        {
            resetTurn((state.pos.x < 0f)? -6 : 6);
            return endX;
        }
        checkCollision(steeringDir);
        float speed = state.currentSpeed;


        // Speeds below 30 are treated as 30, so slow cars still move sideways.
        if (speed < 30f)
        {
            speed = 30.0f;
        }
        // In the settle phase, sideways velocity is the gap divided by 0.25 s plus slidefactor
        // times the previous sideways speed. steeringAngle is re-derived from that velocity for
        // the animator. The 0.005 margin ends the turn exactly on endX once the next x would reach
        // it.
        if (isSteeringStraight)
        {
            float stepX = steeringAngle * speed / xzSpeedFactor;
            float currentX = state.pos.x;
            float diff = endX - currentX;
            float turnV = diff / 0.25f + slidefactor * stepX;
            steeringAngle = turnV * xzSpeedFactor / speed;

            float calX = currentX + turnV * Time.deltaTime;

            anim.SetFloat(ID_CAR_DIRECTION, steeringAngle * 2f);
            if (steeringDir == -1 && calX - 0.005f <= endX)
            {
                calX = endX;
                isTurning = false;
                isSteeringStraight = false;
                steeringAngle = 0f;
                anim.SetFloat(ID_CAR_DIRECTION, steeringAngle);
            }else if (steeringDir == 1 && calX + 0.005f >= endX)
            {
                calX = endX;
                isTurning = false;
                isSteeringStraight = false;
                steeringAngle = 0f;
                anim.SetFloat(ID_CAR_DIRECTION, steeringAngle);
            }
			// For the player, holding a direction within 1 unit of the target chains straight into
			// the next lane.
			if (state.carType == AI_CarState.vehicleType.PLAYER)
			{
				float distToGo = Mathf.Abs(endX - calX);
                if (distToGo < 1f)
                {
                    if (InputV3.isPressingLeft() || InputV3.isTouchLeft)
                    {
						turnLeft(true);
                    }else if (InputV3.isPressingRight() || InputV3.isTouchRight)
                    {
						turnRight(true);
                    }
                }
			}
            return calX;
        }else{
            // In the ramp phase the angle changes by 2 per second up to ±1, so it saturates after
            // 0.5 s. At speed 30 this gives stepX = 15 units/s, and settling begins once 15 × 0.25
            // = 3.75 covers the remaining gap.
            steeringAngle += Time.deltaTime * steeringDir/0.5f;
            if (steeringAngle > 1f)
            {
                steeringAngle = 1f;
            }else if (steeringAngle < -1f)
            {
                steeringAngle = -1f;
            }
            anim.SetFloat(ID_CAR_DIRECTION, steeringAngle * 2f);
            float stepX = steeringAngle * speed / xzSpeedFactor;
            float currentX = state.pos.x;

            float nextModifiedX = stepX * 0.25f;

            if (Mathf.Abs(nextModifiedX) >= Mathf.Abs(endX - currentX))
            {
				isSteeringStraight = true;
            }
            return currentX + stepX * Time.deltaTime;
        }
	}
	/// <summary>
	/// Stops any turn and sets a new target without moving the car; steeringDir keeps its value.
	/// </summary>
	public void resetTurn(float _endpos)
	{
		isTurning = false;
        isSteeringStraight = false;
        endX = _endpos;
		state.endX = (int)endX;
        steeringAngle = 0f;
	}
	public bool getTurning()
	{
		return isTurning;
	}
	public float getDestination()
	{
		return endX;
	}
}
