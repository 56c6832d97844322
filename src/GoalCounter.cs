using UnityEngine;

/// <summary>
/// HUD counter of the cars wrecked in this race.
/// </summary>
public class GoalCounter : MonoBehaviour {
	public UILabel label;

	private int count;

	public void addGoalCount() {
		count++;
		label.text = count.ToString();
	}
}
