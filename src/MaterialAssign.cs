/*
 * Copies renderer1's materials into the matching slots of renderer2 at start.
 */
using UnityEngine;

public class MaterialAssign : MonoBehaviour {


	public Renderer renderer1;
	public Renderer renderer2;
	
	// Use this for initialization
	void Start () {
		assignMaterial ();
	}
	public void assignMaterial() { 
		// The materials getter returns an array copy, so it is filled and assigned back. renderer2
		// needs at least as many slots as renderer1; extra slots keep their own material.
		Material[] targetMaterials = renderer2.materials;
		for (int i = 0;i < renderer1.sharedMaterials.Length;i++) {
			Debug.Log("assaing material "+i);
			targetMaterials [i] = renderer1.materials [i];
		}	
		renderer2.materials = targetMaterials;
	}
}
