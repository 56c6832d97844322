/*
 * Brakes and steers an AI car from forward raycasts each physics step. A car hit by the 30-unit
 * ray makes the owning Car react, and a player, police or block within 2.5 units stops it. About
 * one car in ten turns lanes. Such a car also casts rays from its left and right points and calls
 * CarTurn on the parent, then pauses detection until a half-second coroutine or onTurnComplete
 * turns it back on.
 */
using UnityEngine;
using System.Collections;

public class RayCaster : MonoBehaviour {

	private const string TagPlayer = "Player";
	private const string TagCar = "car";
	private const string TagPolice = "police";
	private const string TagBlock = "CarBlock";

	public Car car;
	public Transform center;
	public Transform left;
	public Transform right;

	private bool hitLeft;
	private bool hitRight;
	private float deltaDisRight;
	private float deltaDisLeft;
	
	public bool isTurnCar;
	
	private CarTurn scrTurn;
	
	public bool isDetecting = true;
	
	private void Awake()
	{
		scrTurn = transform.parent.GetComponent<CarTurn>();
		reset();
	}
	
	void FixedUpdate () 
	{
		RaycastHit hit;
		
		if (Physics.Raycast(transform.position, Vector3.forward, out hit, 30)) 
		{
			if(!isTurnCar)
			{
				if(hit.collider.tag.Equals(TagCar))
				{
					if(hit.distance <= 2.5f) 
					{
						// Cars are tagged on a child collider, so the Car component is read from
						// the collider's parent.
						car.hitCarAhead(hit.collider.transform.parent.GetComponent<Car>());
					}
					
					if(car.getCarAhead() != null)
					{
						car.slowDown(hit.collider.transform.parent.GetComponent<Car>());
					}
				}
				else
				{
					if(hit.distance <= 2.5f)
					{
						if(hit.collider.tag.Equals(TagPlayer) || hit.collider.tag.Equals(TagPolice) || hit.collider.tag.Equals(TagBlock))
						{
							car.currentSpeed = 0;	
						}
					}
				}
			}
			else
			{
				if(hit.distance <= 2.5f) 
				{
					if(hit.collider.tag.Equals(TagCar))
					{
						car.hitCarAhead(hit.collider.transform.parent.GetComponent<Car>());
					}
					
					if(hit.collider.tag.Equals(TagPlayer) || hit.collider.tag.Equals(TagPolice) || hit.collider.tag.Equals(TagBlock))
					{
						car.currentSpeed = 0;	
					}
				}
					
				if(isDetecting)
				{
					if(Physics.Raycast(left.position, Vector3.forward, out hit, 30))
					{
						hitLeft = true;
						deltaDisLeft = hit.distance;
					}	
					
					if(Physics.Raycast(right.position, Vector3.forward, out hit, 30))
					{
						hitRight = true;
						deltaDisRight = hit.distance;
					}
					
					// With both sides blocked it turns toward the farther obstacle; e.g. left at
					// 20 and right at 8 turns left. With one side blocked it turns away from that
					// side.
					if(hitLeft && hitRight)
					{
						if(deltaDisLeft > deltaDisRight)
						{
							scrTurn.turnLeft();
						}
						else
						{
							scrTurn.turnRight();
						}
					}
					else if(hitLeft)
					{
						scrTurn.turnRight();
					}
					else if(hitRight)
					{
						scrTurn.turnLeft();	
					}
					else if(transform.position.x > 5)
					{
						scrTurn.turnLeft();
					}
					else if(transform.position.x < -5)
					{
						scrTurn.turnRight();
					}
					else
					{
					scrTurn.startTurn(((Random.value > 0.5f)? - 1 : 1));
					}
					
					isDetecting = false;
					// The flags are only ever set to true above, so they must be cleared here or
					// stale hits would steer the next decision.
					resetAllFlags();
					StartCoroutine(startDetectingInSec(0.5f));          
				}
			}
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
		// Rolled again on each reset: Random.value below 0.1 gives roughly a 10% chance of a
		// turning car.
		isTurnCar = Random.value < 0.1f;
		isDetecting = true;
	}
}
