using UnityEngine;
using System.Collections;

public class TestPhoton : MonoBehaviour {

	void Start () 
	{
	    
	}
	
	void Update () 
	{
		if( Input.GetKeyDown(KeyCode.C) )
		{
			PhotonNetwork.ConnectUsingSettings( "v.1" );
		}

		if( Input.GetKeyDown(KeyCode.I) )
		{
			if( PhotonNetwork.player == null)
			{
				Debug.Log("player is null");
			}
		}

		if( Input.GetKeyDown(KeyCode.O) )
		{
			// PhotonNetwork.player is dereferenced here without the null check used for I.
			ExitGames.Client.Photon.Hashtable customProperties = PhotonNetwork.player.customProperties;
			customProperties["key"] = false;
			PhotonNetwork.player.SetCustomProperties(customProperties);

			Debug.Log( ((bool)customProperties["key"]).ToString() );
			Debug.Log( "photon connected?" +  PhotonNetwork.connected );
		}
	}
}
