using UnityEngine;

/// <summary>
/// One scenery block of the track. Once the player is a block length past it, TrackSwaper moves it
/// to the front.
/// </summary>
public class Cityblock : MonoBehaviour {
	private const float blockLength = 100f;

	public TrackSwaper trackSwaper;

	void FixedUpdate() {
		if (PlayerCar.instance != null && transform.position.z + blockLength < PlayerCar.instance.transform.position.z) {
			trackSwaper.updateBuilding(transform);
		}
	}
}
