/*
 * Aims a turret transform while gunController reports it is firing. A police turret targets the
 * player's car. Any other turret calls getTarget to choose an AI racer. The turret yaws toward a
 * target behind it in z, keeping its own height; otherwise it returns to the default local
 * rotation of (0,180,0).
 */
using UnityEngine;

public class TargetFollower : MonoBehaviour 
{
	Transform target;

	public Transform myTransform;
	public F3DFXController gunController;

	public bool isOnPolice = false;

	public void setTarget( Transform newTarget)
	{
		target = newTarget;
	}

	public static Vector3 defaultRotation = new Vector3(0,180,0); 

	void FixedUpdate()
	{
		if( gunController.isShootingVulcan )
		{
			if(isOnPolice)
			{
				if(PlayerCar.instance != null)
					target = PlayerCar.instance.transform;
			}
			else
				getTarget();

			if( target )
			{
				if(target.position.z < transform.position.z) // if still on the back of vulcan
				{
					transform.rotation = Quaternion.LookRotation( new Vector3(target.position.x,transform.position.y, target.position.z) - transform.position);
				}
				else // if already at side of vulcan
				{
					transform.localRotation = Quaternion.Euler(defaultRotation);
				}
			}
			else
			{
				transform.localRotation = Quaternion.Euler( defaultRotation );
			}
		}
	}

	/// <summary>
	/// Picks the AI racer that is behind myTransform in z and nearest to it, meaning the largest z
	/// that is still smaller. It skips null entries and the turret's own car. It clears target
	/// first, so with no racer behind, target stays null.
	/// </summary>
	public void getTarget()
	{
		 if( myTransform == null )	{ return; }

		 if( PhotonMain.instance == null){ return; }

		 	target = null;
	        foreach (AI_CarState racer in StageMaster.current.listAIPlayer)
	        {
				if( racer == null )
				{
					continue;
				}

				if( myTransform != racer.ownerTrans )
				{
	            	if (myTransform.position.z > racer.ownerTrans.position.z)
					{
	               		if (target == null)
						{
		                    target = racer.ownerTrans;
						}
		                else if (target.position.z < racer.ownerTrans.position.z)
						{
		                    target = racer.ownerTrans;
						}
	             	}
				}
	        }

	}
}
