/*
 * Loads the scene at build index 0 when its button handler runs.
 */
using UnityEngine;

public class TestRushChat : MonoBehaviour {

	void Start () 
	{
	    
	}
	
	void Update () 
	{
	    
	}

	public void onLoadSceneBtn()
	{
		Application.LoadLevel( 0 );
	}
}
