/*
 * Steers an AI car away from obstacles ahead. Each physics step, if a 30-unit ray cast along world
 * forward from the car hits something while detection is on, it casts two more rays of the same
 * kind from the left and right transforms and asks AI_CarTurn to turn. It then clears the hit
 * flags and pauses detection, which resumes after half a second or when onTurnComplete is called.
 */
using UnityEngine;
using System.Collections;

public class Autodrive : MonoBehaviour
{
  private const string TagPlayer = "Player";
  private const string TagCar = "car";
  private const string TagPolice = "police";
  private const string TagBlock = "CarBlock";

  public Transform center;
  public Transform left;
  public Transform right;
  private bool hitLeft = false;
  private bool hitRight = false;
  private float deltaDisRight;
  private float deltaDisLeft;
  private bool isTurnCar;
  public bool isDetecting = true;

  private AI_CarTurn scrTurn;

  private void Awake()
  {
    scrTurn = GetComponent<AI_CarTurn>();
  }

  private void FixedUpdate()
  {
    RaycastHit hit;
    if (Physics.Raycast(transform.position, Vector3.forward, out hit, 30) && isDetecting)
    {
      // The hit variable is reused, so each distance is read right after its own cast.
      if (Physics.Raycast(left.position, Vector3.forward, out hit, 30))
      {
        hitLeft = true;
        deltaDisLeft = hit.distance;
      }
      if (Physics.Raycast(right.position, Vector3.forward, out hit, 30))
      {
        hitRight = true;
        deltaDisRight = hit.distance;
      }
      if (hitLeft && hitRight)
      {
        // Example: left hit at 20 and right hit at 12 turns left, toward the farther hit; equal
        // distances turn right.
        if (deltaDisLeft > deltaDisRight)
        {
          scrTurn.turnLeft(true);
        }
        else
        {
          scrTurn.turnRight(true);
        }
      }
      else if (hitLeft)
      {
        scrTurn.turnRight(true);
      }
      else if (hitRight)
      {
        scrTurn.turnLeft(true);
      }
      else
      {
        // If no side ray hits, the car turns left when x > 5 and right when x < -5. Between those,
        // a coin flip picks the side.
        if (this.transform.position.x > 5)
        {
          scrTurn.turnLeft(true);
        }
        else if (this.transform.position.x < -5)
        {
          scrTurn.turnRight(true);
        }
        else
        {
          if (Random.value > 0.5f)
          {
            scrTurn.turnRight(true);
          }
          else
          {
            scrTurn.turnLeft(true);
          }
        }
      }
      // Detection is switched off so one obstacle yields a single turn request. The flags are
      // cleared so the next pass starts fresh.
      isDetecting = false;
      resetAllFlags();
      StartCoroutine(startDetectingInSec(0.5f));
    }
  }

  public void onTurnComplete()
  {
    isDetecting = true;
  }

  public IEnumerator startDetectingInSec(float time)
  {
    yield return new WaitForSeconds(time);
    isDetecting = true;
  }

  private void resetAllFlags()
  {
    hitRight = false;
    hitLeft = false;
  }

  public void reset()
  {
    // Gives a 10% chance of isTurnCar and turns detection back on.
    isTurnCar = Random.value < 0.1f;
    isDetecting = true;
  }
}
