/*
 * Shows the selected car's ability title and description in two labels.
 */
using UnityEngine;

public class AbilityDisplay : MonoBehaviour {

	public UILabel labelTitle;
	public UILabel labelContent;
	private int shownCar;

	void Start () {
			updateUI ();
	}

	void FixedUpdate(){
		// Compares against the cached index so labels are only rewritten after the selected car
		// changes.
		if(shownCar != CarInfo.currentCar)
			updateUI ();
	}

	void updateUI(){
		shownCar = CarInfo.currentCar;
		labelTitle.text = CarInfo.list_ability[CarInfo.currentCar,0];
		labelContent.text = CarInfo.list_ability[CarInfo.currentCar,1];
	}

}
