/*
 * Deactivates its own object at start unless CarInfo.selectedCar is 12.
 */
using UnityEngine;

public class ThirdTechButton : MonoBehaviour {

	void Start () 
	{
		if(CarInfo.selectedCar != 12)
		{
			this.gameObject.SetActive(false);
		}
	}
}
