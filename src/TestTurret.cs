/*
 * Has empty Start and Update, so it adds no behaviour.
 */
using UnityEngine;

public class TestTurret : MonoBehaviour {

	void Start () 
	{
	    
	}
	
	void Update () 
	{
	    
	}
}
