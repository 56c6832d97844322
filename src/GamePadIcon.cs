using UnityEngine;

//this script deactivates its object when run on a touchscreen device
public class GamePadIcon : MonoBehaviour {

	/// <summary>
	/// Touch platforms hide the gamepad icon; other platforms keep it.
	/// </summary>
	void Awake () {
      
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
	      this.gameObject.SetActive(false);
        }
	}
}
