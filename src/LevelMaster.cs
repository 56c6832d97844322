using UnityEngine;

/// <summary>
/// Component with no behaviour; Start and Update are empty.
/// </summary>
public class LevelMaster : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
