using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The achievements board: one MissionContainer row per daily mission and per achievement, with
/// progress read from the saved counters. The counters are static, so races and menus add to them
/// without a board in the scene; they stay null until SaveDataManager.loadMissions fills them.
/// </summary>
public class MissionGrid : MonoBehaviour {

	/// <summary>
	/// Lifetime counters. 0 races finished, 1 most CP held, 2 cars bought, 3 tunings, 4 cars fully
	/// tuned, 5 cars wrecked, 11 police cars wrecked, 24 top speed x100, 26-32 techs used (rocket,
	/// shield, back gun, main gun, repair, shockwave, turbo), 34 cars owned, 35 online races,
	/// 36 best online winning streak, 38 helicopters downed. The other entries are unused.
	/// </summary>
	public static List<int> list_missionVar;
	/// <summary>
	/// Today's counters, cleared by DailyLoginPrompt on a new day. 0 opponents wrecked online,
	/// 1 cars wrecked, 6 single-player distance rank (1 at 20,000m, 2 at 40,000m), 7 top speed
	/// x100, 8 cars wrecked by one rocket, 9 and 10 nukes dodged, 12 online winning streak.
	/// </summary>
	public static List<int> list_dailymissionVar;
	/// <summary>Indexed by MissionNode.Id of the achievements.</summary>
	public static List<bool> hasRewardTaken;
	/// <summary>Indexed by MissionNode.Id of the daily missions.</summary>
	public static List<bool> hasDailyRewardTaken;

	public GameObject Container;
	public UIGrid grid;
	public UIScrollView scrollview;
	public UIScrollBar bar;

	/// <summary>One MPH in the car's speed units x100, the unit of counters 24 and daily 7.</summary>
	const float MPH = 100f / (3.6f * 0.621371f);

	/// <summary>
	/// One row's data. A reward under 500 is paid in diamonds, otherwise in CP.
	/// </summary>
	public class MissionNode {
		public int Id;
		public bool isDailyMission;
		public int missionVarID;
		public float maxPoint;
		public int reward;
		public string descr;

		public float percentDone;
		public bool isComplete;
		public bool isRewardTaken;
		public MissionContainer container;

		public MissionNode(int _id, bool _isDaily, int _missionVarID, float _maxPoint, int _reward, string _descr) {
			Id = _id;
			isDailyMission = _isDaily;
			missionVarID = _missionVarID;
			maxPoint = _maxPoint;
			reward = _reward;
			descr = _descr;
		}
	}

	static MissionNode[] dailyMissions() {
		return new MissionNode[] {
			new MissionNode(0, true, 1, 30, 5000, "WRECK 30 CARS TODAY"),
			new MissionNode(1, true, 7, 150 * MPH, 5000, "REACH 150 MPH TODAY"),
			new MissionNode(2, true, 8, 3, 10000, "WRECK 3 CARS WITH ONE ROCKET TODAY"),
			new MissionNode(3, true, 6, 1, 15000, "RUN 20,000M IN ONE RACE TODAY"),
			new MissionNode(4, true, 0, 3, 15000, "WRECK 3 OPPONENTS ONLINE TODAY"),
			new MissionNode(5, true, 9, 1, 10000, "DODGE A NUKE ONLINE TODAY"),
			new MissionNode(6, true, 12, 2, 5, "WIN 2 ONLINE RACES IN A ROW TODAY"),
		};
	}

	static MissionNode[] achievements() {
		return new MissionNode[] {
			new MissionNode(0, false, 0, 10, 10000, "FINISH 10 RACES"),
			new MissionNode(1, false, 0, 100, 20, "FINISH 100 RACES"),
			new MissionNode(2, false, 1, 1000000, 50000, "HOLD 1,000,000 CP AT ONCE"),
			new MissionNode(3, false, 2, 1, 20000, "BUY A NEW CAR"),
			new MissionNode(4, false, 34, 14, 100, "OWN ALL 14 CARS"),
			new MissionNode(5, false, 3, 10, 20000, "TUNE YOUR CARS 10 TIMES"),
			new MissionNode(6, false, 4, 1, 30000, "FULLY TUNE A CAR"),
			new MissionNode(7, false, 5, 100, 20000, "WRECK 100 CARS"),
			new MissionNode(8, false, 5, 1000, 30, "WRECK 1,000 CARS"),
			new MissionNode(9, false, 11, 50, 30000, "WRECK 50 POLICE CARS"),
			new MissionNode(10, false, 38, 10, 20, "SHOOT DOWN 10 HELICOPTERS"),
			new MissionNode(11, false, 24, 200 * MPH, 30000, "REACH 200 MPH"),
			new MissionNode(12, false, 32, 50, 10000, "USE TURBO 50 TIMES"),
			new MissionNode(13, false, 31, 50, 10000, "USE SHOCKWAVE 50 TIMES"),
			new MissionNode(14, false, 26, 50, 10000, "FIRE 50 ROCKETS"),
			new MissionNode(15, false, 27, 50, 10000, "USE SHIELD 50 TIMES"),
			new MissionNode(16, false, 29, 50, 10000, "USE THE MAIN GUN 50 TIMES"),
			new MissionNode(17, false, 28, 50, 10000, "USE THE BACK GUN 50 TIMES"),
			new MissionNode(18, false, 30, 20, 10000, "USE REPAIR 20 TIMES"),
			new MissionNode(19, false, 35, 10, 30000, "PLAY 10 ONLINE RACES"),
			new MissionNode(20, false, 36, 3, 20, "WIN 3 ONLINE RACES IN A ROW"),
		};
	}

	/// <summary>
	/// Rebuilds the board from the counters: daily missions first, then achievements. A finished
	/// row whose reward is not taken pulses its reward; a taken one reads RECEIVED.
	/// </summary>
	public void updateGrid() {
		if (list_missionVar == null) {
			SaveDataManager.loadMissions();
		}
		// Old rows leave the grid at once, so the layout below counts only the new ones (Destroy
		// waits for the end of the frame).
		BetterList<Transform> listContainers = grid.GetChildList();
		for (int i = 0; i < listContainers.size; i++) {
			listContainers[i].parent = null;
			Destroy(listContainers[i].gameObject);
		}
		foreach (MissionNode node in dailyMissions()) {
			node.isRewardTaken = hasDailyRewardTaken[node.Id];
			addItemToGrid(node);
		}
		foreach (MissionNode node in achievements()) {
			node.isRewardTaken = hasRewardTaken[node.Id];
			addItemToGrid(node);
		}
		grid.Reposition();
		scrollview.UpdatePosition();
		bar.value = 0;
	}

	private void addItemToGrid(MissionNode node) {
		GameObject row = (GameObject)Instantiate(Container);
		grid.AddChild(row.transform);
		row.transform.localScale = Vector3.one;
		MissionContainer container = row.GetComponent<MissionContainer>();
		// Progress first, so setUp already knows whether the row is complete.
		container.node = node;
		container.updateNodeInfo();
		container.setUp(node);
		container.playFillBarAnimation();
	}
}
