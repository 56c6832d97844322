/*
 * Picks platform-specific tutorial text boxes at startup. On iPhone and Android it turns on the
 * index 0 variants plus charge box 2; on every other platform it turns on index 1 plus tech box 2
 * and charge box 3.
 */
using UnityEngine;

public class TutorialTextChange : MonoBehaviour {
	public GameObject[] textBoxMove;
	public GameObject[] textBoxNitro;
	public GameObject[] textBoxTech;
	public GameObject[] textBoxCharge;
	public GameObject[] textBoxRecover;

	public UILabel labelLeftRight;
	public UILabel labelCharge;
	public UILabel labelNitro;
	public UILabel labelWeapon0;
	public UILabel labelTechLabel0;
	public UILabel labelRepairBtn;
	public UILabel labelChargeTutorial0;

	/// <summary>
	/// Nothing is deactivated here, so the other variants keep their scene state.
	/// </summary>
	void Start () {
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android){
			textBoxMove[0].SetActive(true);
			textBoxCharge[0].SetActive(true);
			textBoxNitro[0].SetActive(true);
			textBoxTech[0].SetActive(true);
			textBoxRecover[0].SetActive(true);
			textBoxCharge[2].SetActive(true);

		} else {
			textBoxMove[1].SetActive(true);
			textBoxCharge[1].SetActive(true);
			textBoxNitro[1].SetActive(true);
			textBoxTech[1].SetActive (true);
			textBoxTech[2].SetActive (true);
			textBoxRecover[1].SetActive(true);
			textBoxCharge[3].SetActive(true);
		}
	}
}
