/*
 * Each frame, eases this object toward a point 10 units behind the target on z and defaultPos.y
 * above it, with x held at 0. Awake registers the component as the static instance.
 */
using UnityEngine;
using System.Collections;

public class TraceOpponent : MonoBehaviour
{

    public float variable;
    public float speedToReachMaxDistance;
    public float smoother = 1000;
    public Vector3 defaultPos = new Vector3(0, 8.8f, -6);
    public static TraceOpponent instance;
    public Transform target;
    public float tempDis;
    private float m = 0;
    private Quaternion finalAngle = Quaternion.Euler(new Vector3(25f, 0, 0));
    private bool lerp;
    private float currentPlayerSpeed;
    private float s = 0;
    private float tempSpeed = 0;
    private float speedUsed = 0;
    private bool isSpeedJumped = false;

    void Awake()
    {
        instance = this;
    }
    public void Update()
    {
        if ((bool)target)
        {
            // Moves deltaTime*10 of the remaining gap per frame, for example about 1/6 at 60 fps,
            // which smooths out sudden target jumps.
            transform.position = Vector3.Lerp(transform.position, getNewPos(), Time.deltaTime * 10.0f);
        }
    }

    Vector3 getNewPos()
    {
        // Height follows the target's y plus the defaultPos.y offset. The z offset is the fixed
        // -10 below, not defaultPos.z.
        float yHeight = target.position.y + defaultPos.y;
        float newPosZ = target.position.z - 10;
        return new Vector3(0, yHeight, newPosZ);

    }

    Quaternion getAngle()
    {
        float currentSpeed = PlayerCar.instance.getSpeed();
        if (currentSpeed >= 200)
        {
            return finalAngle;
        }
        else
        {
            return Quaternion.Euler(new Vector3(-0.025f * currentSpeed + 30, 0, 0));
        }

    }

    IEnumerator resetLerp()
    {
        yield return new WaitForSeconds(3);
        lerp = false;
    }

    public void notifyCarSpeedJump()
    {
        isSpeedJumped = true;
    }
}
