/*
 * Pane component whose exit handler does nothing.
 */
using UnityEngine;

public class TweetPane : MonoBehaviour {

	public void onExit ()
	{
	}

}
