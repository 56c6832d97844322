/*
 * Holds an opponent number and a private checked flag, with no methods.
 */
using UnityEngine;

public class OpponentCarActivator : MonoBehaviour {
	
	private bool haveChecked = false;
	public int opponentNumber;
	
}
