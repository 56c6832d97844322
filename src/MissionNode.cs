using UnityEngine;

/// <summary>
/// One mission row of CourseMissionGrid: name, description, reward and a mark once completed. The
/// row's button starts the mission through CourseSelectHelper.
/// </summary>
public class MissionNode : MonoBehaviour {
	public UILabel label_name;
	public UILabel label_descr;
	public UILabel label_reward;
	public GameObject spriteDiamond;
	public GameObject spriteComplete;
	public UISprite bg;

	private CourseMission mission;

	void FixedUpdate() {
		bg.width = (int)CourseMissionGrid.ItemBgWidth;
	}

	public void setItem(CourseMission _mission) {
		mission = _mission;
		label_name.text = mission.missionName;
		label_descr.text = mission.missionDescr;
		string reward = mission.rewardCp > 0 ? CpDisplay.getNumberWithCommas(mission.rewardCp) + "CP" : string.Empty;
		if (mission.rewardDia > 0) {
			reward += (reward.Length > 0 ? " + " : string.Empty) + mission.rewardDia;
		}
		label_reward.text = reward;
		spriteDiamond.SetActive(mission.rewardDia > 0);
		spriteComplete.SetActive(mission.isCompleted);
	}

	public void onClick() {
		FindObjectOfType<CourseSelectHelper>().onStartMissionBtn(mission.missionId);
	}
}
