using UnityEngine;

/// <summary>
/// The daily login reward, opened by PopupManager once on each new day. Consecutive days climb
/// the reward table; a missed day starts it again at day 1. A new day also clears the daily
/// missions of the achievements board.
/// </summary>
public class DailyLoginPrompt : PopupPrompt {

	const string KEY_DAILYREWARD_DAY = "KEY_DAILYREWARD_DAY";

	/// <summary>CP paid on day 1, 2, ...; from the last day on, the streak keeps its reward.</summary>
	static readonly int[] rewardCP = { 5000, 10000, 15000, 20000, 30000, 40000, 50000 };

	/// <param name="isFirstDay">true on the first run or after a missed day, false on the next
	/// consecutive day.</param>
	public void setup(bool isFirstDay) {
		int day = isFirstDay ? 1 : SaveDataManager.loadInt(KEY_DAILYREWARD_DAY) + 1;
		SaveDataManager.saveInt(KEY_DAILYREWARD_DAY, day);
		int reward = rewardCP[(day < rewardCP.Length ? day : rewardCP.Length) - 1];

		resetDailyMissions();

		if (CpDisplay.current != null) {
			// Counts the label up and saves the new total.
			CpDisplay.current.AddCpWithAnimation(reward);
		} else {
			CarInfo.cpAvailable += reward;
			SaveDataManager.saveCP();
		}

		onEnterWithTitleChange("DAY " + day + " LOGIN REWARD",
			"YOU RECEIVED " + CpDisplay.getNumberWithCommas(reward) + " CP.\nCOME BACK TOMORROW FOR MORE.");
	}

	static void resetDailyMissions() {
		if (MissionGrid.list_missionVar == null) {
			SaveDataManager.loadMissions();
		}
		for (int i = 0; i < MissionGrid.list_dailymissionVar.Count; i++) {
			MissionGrid.list_dailymissionVar[i] = 0;
		}
		for (int i = 0; i < MissionGrid.hasDailyRewardTaken.Count; i++) {
			MissionGrid.hasDailyRewardTaken[i] = false;
		}
		SaveDataManager.saveMissions();
	}
}
