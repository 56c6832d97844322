/*
 * Starts single player by waiting half a second in a coroutine, then loading GameScene.
 */
using UnityEngine;
using System.Collections;

public class Navigator : MonoBehaviour {
	
	public void startSinglePlayer(){
		StartCoroutine(loadSceneInSec("GameScene",0.5f));
	}
	
	System.Collections.IEnumerator loadSceneInSec(string scene, float time)
	{
		yield return new WaitForSeconds(time);
		Application.LoadLevel(scene);
	}
}
