using UnityEngine;

/// <summary>
/// The endless online run. currentRoomPos is the z where the current room's road starts; the
/// player spawns there and the distance ran is measured from it. It is 0 whenever no room is held.
/// </summary>
public class InfinityOnlineManager : MonoBehaviour {
	public static float currentRoomPos = 0f;
}
