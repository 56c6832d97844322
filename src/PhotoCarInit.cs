/*
 * Syncs one car over Photon. The owning client writes x, z, rotation, its level time and ten
 * status values on each serialize. Other clients read them back in the same order into the shared
 * AI_CarState, derive boost multipliers, and pass position and speed to OpponentCar for smoothing;
 * changes in ground state launch or reset the car. OnPhotonInstantiate builds that state for
 * remote copies, and the RPC methods replay weapon and effect events on them.
 */
using UnityEngine;

public class PhotoCarInit : Photon.MonoBehaviour 
{
	public Vector3 correctPlayerPos;
	public Quaternion correctPlayerRot;
	/// <summary>
	/// Level time of the previous write.
	/// </summary>
	float lastLogTime =0;
	private AI_CarState state;
	
	private OpponentCar opponentCar;
	
	public void init(AI_CarState s)
	{
		state = s ;
	}
	
	private	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
		if (stream.isWriting) // This is OUR player. We need to send our actual position to the network.
        {
			float logTime = Time.timeSinceLevelLoad - lastLogTime;
			lastLogTime = Time.timeSinceLevelLoad;
			
			// Fourteen values in all; the reader depends on this exact order and on the type of
			// each one.
			stream.SendNext(state != null ? state.endX : (int)transform.position.x);
            stream.SendNext(transform.position.z);
           	stream.SendNext(transform.rotation);
			stream.SendNext(Time.timeSinceLevelLoad);
			
			//whether is in nitro
			
			if (state != null)
			{
				stream.SendNext(state.isInNitro);
				stream.SendNext(state.isInTurbo);
				stream.SendNext(state.isGrounded);
				stream.SendNext(state.currentSpeed);
				stream.SendNext((int)state.currentHP);
				stream.SendNext(state.isShielded);
				stream.SendNext(state.isSpiked);
				stream.SendNext(state.isFollowing);
				stream.SendNext(state.isInCharge);
				stream.SendNext(state.isInvinceable);
			}
			else
			{
				// Without a state, fixed defaults of the same types keep the stream in step with
				// the reader.
				stream.SendNext(false);
				stream.SendNext(false);
				stream.SendNext(true);
				stream.SendNext(20f);
				stream.SendNext(100);
				stream.SendNext(false);
				stream.SendNext(false);
				
				stream.SendNext(false);
				stream.SendNext(false);
				stream.SendNext(false);
			}
        }
        else // receiving player
        {
			
            // Reads in write order; an unboxing cast to the wrong type throws, so both sides must
            // change together.
            int x = (int) stream.ReceiveNext();
			float z = (float) stream.ReceiveNext();
			this.correctPlayerRot = (Quaternion)stream.ReceiveNext();
			float logTime = (float)stream.ReceiveNext();
			
			state.isInNitro = (bool)stream.ReceiveNext();
			state.isInTurbo = (bool)stream.ReceiveNext();
			bool grounded = (bool)stream.ReceiveNext();
			float speed = (float)stream.ReceiveNext();
			Debug.Log("received speed " + speed + "*************************");
			state.currentHP = (int)stream.ReceiveNext();
			state.isShielded = (bool) stream.ReceiveNext();
			state.isSpiked = (bool) stream.ReceiveNext();
			state.isFollowing = (bool) stream.ReceiveNext();
			state.isInCharge = (bool) stream.ReceiveNext();
			state.isInvinceable = (bool) stream.ReceiveNext();
			
			// Remote flags become multipliers for OpponentCar's prediction: charging adds 10,
			// following multiplies by 1.3, and nitro gives 4 for car id 0, 3 for id 10 and 2
			// otherwise.
			state.chargeBoost = state.isInCharge ? 10 : 0;
			state.followBoost = state.isFollowing ? 1.3f : 1.0f;
			if (state.isInNitro)
			{
				if (state.id == 0)
				{
					state.nitroBoost = 4;
				}
				else if (state.id == 10)
				{
					state.nitroBoost = 3;
				}
				else
				{
					state.nitroBoost = 2;
				}
			}
			else
			{
				state.nitroBoost = 1;
			}
			
			// Runs before the ground check so a landing reset uses this message's predicted z and
			// speed.
			opponentCar.onReceivePositionUpdate(x, z, speed, logTime);
			
			// A change from grounded to airborne launches the car; airborne to grounded puts it
			// back on the road.
			if (state.isGrounded != grounded)
			{
				if (state.isGrounded)
				{
					opponentCar.sendFlying();
				}
				else
				{
					opponentCar.resetPlayerPosition();
				}
				state.isGrounded = grounded;
			}
        }
    }
	
	private	void OnPhotonInstantiate(PhotonMessageInfo info) 
	{
		
	    gameObject.name = RaceInfo.PlayerName + gameObject.GetComponent<PhotonView>().viewID;
	    // example for accessing the data
	    object[] data = this.photonView.instantiationData;
		// data[0] holds id, max HP, three weapon keys and two stun and tech values. data[3] holds
		// acceleration, max speed and turbo speed. data[1] is the start position and data[2] the
		// name.
		int[] carStats = (int[])data[0];
		float[] convertedStats = (float[])data[3];
		Vector3 initPos = (Vector3)data[1];
		string opponentName = (string)data[2];
		
		// Replaces the name set above with the name from the data.
		gameObject.name = opponentName;
	   
	    if (false == photonView.isMine) {
	    	//remote player
	    	//don't init the cars , just turn flag on and off
	    	opponentCar = this.GetComponent<OpponentCar>();
			// Remote copy: the state is created and handed to OpponentCar before init, which needs
			// it.
			state = new AI_CarState(opponentCar, opponentName, null);
			opponentCar.state = state;
			state.id = carStats[0];
			state.maxHP = carStats[1];
			state.currentHP = carStats[1];
			state.setupStunAndTechPower(carStats[5], carStats[6]);
			state.turboSpeed = convertedStats[2];
			
			state.currentSpeed = 20f;
			opponentCar.init(convertedStats[0], convertedStats[1], initPos, carStats[2], carStats[3], carStats[4]);
			StageMaster.playerMet.Add(opponentName);
	    } 
		else 
		{
			//this is your player
			AI_Player player = this.GetComponent<AI_Player>();
			// Local copy: it is only placed at the start, and its AI_Player, if present, is named
			// and enabled.
			transform.position = initPos;
			if (player!= null)
			{
				player.predefineName = (string)data[2];
				player.enabled = true;
			}
				
		}
	 }
	
	 
	/// <summary>
	/// The RPCs act on remote copies, where opponentCar was set at instantiation; data carries the
	/// tag, then the target name.
	/// </summary>
	[PunRPC]
	public void onRocket(string[] data)
	{		
		if (opponentCar != null)
			opponentCar.onRocketButtonClick(data[0],data[1]);
		
		return;

	}
	
	[PunRPC]
	public void onMainGun()
	{
		if (opponentCar != null)
			opponentCar.onMainGun();
	}
	
	[PunRPC]
	public void onBackGun(string targetName)
	{
		if (opponentCar != null)
		{
			opponentCar.onBackGun(targetName);
		}
	}
	
	[PunRPC]
	public void onRepair()
	{
		if (opponentCar != null)
		{
			opponentCar.onRepairEffect();
		}
	}
	
	[PunRPC]
	public void onShock()
	{
		if (opponentCar != null)
		{
			opponentCar.onShockButtonClick();
		}
	}
	
	[PunRPC]
	public void onSendFlying(float speed)
	{
		if (opponentCar != null)
		{
			opponentCar.sendFlying();
		}
	}
	
	[PunRPC]
	public void onCleanUp()
	{
		Debug.Log("received clean up message");
		opponentCar.cleanUp();
	}
	
}
