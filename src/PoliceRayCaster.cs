/*
 * Steers a police car on each physics step using a 10-unit forward ray from this object. A hit
 * within 2.5 units acts on what was struck, chosen by its tag: a car ahead, the player, a mine or
 * a roadblock. A farther hit uses two side rays to pick a turn direction through scrTurn. With
 * nothing ahead, the car turns toward a grounded player who is beside and behind it. Each turn
 * clears isDetecting, which a coroutine or onTurnComplete sets back.
 */
using UnityEngine;
using System.Collections;

public class PoliceRayCaster : MonoBehaviour {
	private const string TagPlayer = "Player";
	private const string TagCar = "car";
	private const string TagPolice = "police";
	private const string TagBlock = "CarBlock";
	private const string TagMark = "Mark";
	private const string TagMine = "mine";
	
	public PoliceCarV2 car;
	public Transform center;
	public Transform left;
	public Transform right;
	
	private bool hitLeft;
	private bool hitRight;
	private float deltaDisRight;
	private float deltaDisLeft;
	public bool isDetecting=true;
	public CarTurn scrTurn;
	
	void FixedUpdate()
	{
        RaycastHit hit;
		if ( Physics.Raycast(transform.position,Vector3.forward,out hit,10f)){
			if (hit.distance <= 2.5f) {
                if (hit.collider.tag.Equals(TagCar)) {
					car.hitCarAhead(hit.collider.transform.parent.GetComponent<Car>());
				}else if (hit.collider.tag.Equals(TagPlayer)){
					// This rams the player only when this car is faster. At police speed 30 and
					// player speed 25, the player goes to 37 and this car drops to 32.
					if(car.currentSpeed > PlayerCar.instance.getSpeed()){
					   PlayerCar.instance.setSpeed(PlayerCar.instance.getSpeed()+12);
					   car.currentSpeed=PlayerCar.instance.getSpeed()-5;
					}
				}else if (hit.collider.tag.Equals(TagMine)){
					hit.collider.gameObject.SendMessage("Destroy");
					car.takeDamage(5);
				}else if (hit.collider.tag.Equals(TagBlock)){
					Roadblock block = hit.collider.transform.parent.GetComponent<Roadblock>();
                    if (block != null){
						hit.collider.transform.parent.GetComponent<Roadblock>().hitFromBehind();
						car.onWreck();
						
					}
				}
                return;
            }
            else
            {

                // Mark-tagged hits are ignored, and no new turn starts while isDetecting is false.
                if ((hit.collider.tag.Equals(TagMark)) || !isDetecting)
                {
                    return;
                }
				
                if (Physics.Raycast(left.position, Vector3.forward, out hit, 10f))
                {
                    hitLeft = true;
                    deltaDisLeft = hit.distance;
                }
                if (Physics.Raycast(right.position, Vector3.forward, out hit, 10f))
                {
                    hitRight = true;
                    deltaDisRight = hit.distance;
                }

                if (hitLeft && hitRight)
                {
                    // When both sides are blocked, the car turns toward the side whose obstacle is
                    // farther. For example, left 8 and right 4 turns left.
                    if (deltaDisLeft > deltaDisRight)						
						scrTurn.turnLeft();
                    else
						scrTurn.turnRight();
                    
                }
                else if (hitLeft)
                {
					scrTurn.turnRight();
                }
                else if (hitRight)
                {
					scrTurn.turnLeft();
                }
                else
                {
					// When neither side ray hits, the car turns in a random direction: -1 when
					// Random.value exceeds 0.5, otherwise 1.
					scrTurn.startTurn(Random.value>0.5f?-1:1);
                }
                isDetecting = false;
                // Only the side rays ever set these flags, and only to true. They must be cleared
                // here, or the next check would reuse stale hits.
                resetAllFlags();
                StartCoroutine(startDetectingInSec(0.5f));
            }
        }
		else if(isDetecting && PlayerCar.state.isGrounded){//no thing ahead	
			if (Mathf.Abs(PlayerCar.instance.transform.position.x- transform.parent.position.x) >2f){	
				// A player more than 5 units behind on z triggers a turn toward the player's side,
				// for example player at 10 and police at 16. Detection then pauses for 2 seconds.
				if (PlayerCar.instance.transform.transform.position.z+5f<transform.position.z){
				 
					scrTurn.startTurn(PlayerCar.instance.transform.position.x>transform.parent.position.x?1:-1);
					isDetecting = false;
					resetAllFlags();
					StartCoroutine(startDetectingInSec(2f));
				}
			}
		}
	}

	void resetAllFlags()
    {
        hitRight = false;
        hitLeft = false;
    }
	
	public void onTurnComplete(){
		isDetecting = true;
	}

    public IEnumerator startDetectingInSec(float time) {
        yield return new WaitForSeconds(time);
        isDetecting = true;
    }
}
