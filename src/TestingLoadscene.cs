/*
 * Spins rotator by 30 degrees about z every 0.1 seconds. LoadLevelAsync waits 0.4 seconds, starts
 * loading "GameScene", and prints the elapsed time each frame until the load is done or passes 0.9
 * progress.
 */
using UnityEngine;
using System.Collections;

public class TestingLoadscene : MonoBehaviour 
{
	public Transform rotator;

	void Start () 
	{

	
	}
	
	float dTime;
	void Update () 
	{
		dTime += Time.deltaTime;
		if( dTime >= 0.1f)
		{
			dTime = 0;
			rotator.Rotate(new Vector3(0,0,30));
		}

	    
	}


	 AsyncOperation sceneLoadingOperation;
	 float menuLoadTime = 0f;

	IEnumerator LoadLevelAsync()
	{
        yield return new WaitForSeconds(0.4f);

        sceneLoadingOperation = Application.LoadLevelAsync("GameScene");

		sceneLoadingOperation.allowSceneActivation = true;

        while(!sceneLoadingOperation.isDone && sceneLoadingOperation.progress < 0.9f)
            {
			menuLoadTime += Time.deltaTime;
			print( menuLoadTime );
			yield return 0;
            }
	}
	
}
