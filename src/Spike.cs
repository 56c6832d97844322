/*
 * Removes its whole game object, not only this component, when Destroy is called.
 */
using UnityEngine;

public class Spike : MonoBehaviour {

	public Spike() {
	}

	public void Destroy ()
	{
		Object.Destroy (this.gameObject);
	}
}
