/*
 * Every physics step, shows thirdTech and refreshes its AssultTechButton once car 12 is current,
 * and hides it for any other car.
 */
using UnityEngine;

public class ThirdTechListener : MonoBehaviour {

	public GameObject thirdTech;
	void FixedUpdate () 
	{
		if(CarInfo.currentCar == 12)
		{
			if(!thirdTech.activeSelf)
			{         
				thirdTech.SetActive(true);
				thirdTech.GetComponent<AssultTechButton>().updateButton();
			}
		}
		else
		{
			if(thirdTech.activeSelf)
				thirdTech.SetActive(false);
		}
	}
}
