using UnityEngine;

/// <summary>
/// HUD meter of the current mission's progress (StageMaster.missionMeter). The Mode* rules report
/// through the static setPercentDone.
/// </summary>
public class MissionMeter : MonoBehaviour {
	public static string contentDescr = string.Empty;
	private static float percentDone;

	private static MissionMeter current;

	public UISprite fillBar;
	public UILabel label;

	void Awake() {
		current = this;
	}

	/// <summary>
	/// done is a fraction of the goal; above 1 shows as full, and a 0/0 goal as empty.
	/// </summary>
	public static void setPercentDone(float done, string descr) {
		percentDone = float.IsNaN(done) ? 0f : Mathf.Clamp01(done);
		contentDescr = descr;
		if (current != null) {
			current.fillBar.fillAmount = percentDone;
			current.label.text = contentDescr + " " + (int)(percentDone * 100) + "%";
		}
	}
}
