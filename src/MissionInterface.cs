/// <summary>
/// Rule of the current race. StageMaster adds one Mode* component and reports the race events to it.
/// </summary>
public interface MissionInterface {
	void onPlayerDied();
	void onDestinationReached();
	void onTimeup();
}
