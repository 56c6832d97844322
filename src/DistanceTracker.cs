/*
 * While a player car exists, stores its z distance past InfinityOnlineManager.currentRoomPos on
 * each physics step and shows the value truncated to an integer.
 */
using UnityEngine;

public class DistanceTracker : MonoBehaviour {
	public UILabel label;

	void FixedUpdate ()
	{
		if(PlayerCar.instance != null) {
			RaceInfo.totalDistanceRan = ((PlayerCar.instance.transform.position.z - InfinityOnlineManager.currentRoomPos));
			label.text = ((int)RaceInfo.totalDistanceRan).ToString();
		}
	}
}
