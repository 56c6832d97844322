/*
 * Holds an Inspector-set array of x positions, with no behaviour.
 */
using UnityEngine;

public class BlockadeParent : MonoBehaviour {
	public float[] list_xpos;
}
