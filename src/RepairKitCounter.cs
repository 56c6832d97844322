/*
 * Each physics step shows the red repair icon when five or fewer kits remain and the green one
 * otherwise. It toggles the objects only when the shown state differs, and prints the count.
 */
using UnityEngine;

public class RepairKitCounter : MonoBehaviour
{
	public GameObject repairRed;
	public GameObject repairGreen;

	public UILabel labelCount;

	void FixedUpdate()
	{
		if(RaceInfo.techInventory[RaceInfo.KEY_REPAIR] <= 5)
		{
			if(!repairRed.activeSelf)
			{
				repairRed.SetActive(true);
				repairGreen.SetActive(false);
			}
		}
		else if(!repairGreen.activeSelf)
		{
			repairRed.SetActive(false);
			repairGreen.SetActive(true);
		}

		labelCount.text = RaceInfo.techInventory[RaceInfo.KEY_REPAIR] + "";
	}
}
