using UnityEngine;

/// <summary>
/// Empty component; Start and Update do nothing, so it only marks the object.
/// </summary>
public class Chat : MonoBehaviour {

    // Use this for initialization
    private void Start () {
		
	}
	

	// Update is called once per frame
	private void Update () {
	
	} }
