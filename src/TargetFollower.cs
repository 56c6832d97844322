using UnityEngine;

public class TargetFollower : MonoBehaviour 
{
	Transform target;

	public Transform myTransform;
	public F3DFXController gunController;

	public bool isOnPolice = false;

	public void setTarget( Transform t)
	{
		target = t;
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

	public void getTarget()
	{
		 if( myTransform == null )	{ return; }

		 if( PhotonMain.instance == null){ return; }

		 	target = null;
	        foreach (AI_CarState p in StageMaster.current.listAIPlayer)
	        {
				if( p == null )
				{
					continue;
				}

				if( myTransform != p.ownerTrans )
				{
	            	if (myTransform.position.z > p.ownerTrans.position.z)
					{
	               		if (target == null)
						{
		                    target = p.ownerTrans;
						}
		                else if (target.position.z < p.ownerTrans.position.z)
						{
		                    target = p.ownerTrans;
						}
	             	}
				}
	        }

	}
}
