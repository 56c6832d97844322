using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// The save: every value of the game goes through here into PlayerPrefs, and the cloud copy goes
/// to and from the server's ES2.php.
///
/// Local save: ints (bools as 0/1) and strings. A list is one string: its count, then its items,
/// comma-separated, each item escaped (Uri.EscapeDataString), e.g. "3,2,5,10". Every key written
/// here is listed in KEY_SAVE_INDEX (type letter + key), so the whole save can be sent or wiped.
///
/// Cloud save (ES2.php, HTTP GET, hash = MD5(user + secret) as the other queries):
///   upload:   ES2.php?mode=upload&amp;user=USER&amp;hash=HASH&amp;data=SAVE   reply "upload success"
///   download: ES2.php?mode=download&amp;user=USER&amp;hash=HASH            reply SAVE, else no save
/// SAVE is text: the line "SAVE1", then a line a key: "i KEY VALUE" (int) or "s KEY VALUE"
/// (string), KEY and VALUE escaped with Uri.EscapeDataString; lines end with "\n". In the URL the
/// whole text is one parameter escaped with WWW.EscapeURL.
/// </summary>
public class SaveDataManager : MonoBehaviour
{
	public static SaveDataManager instance;

	//prompt flags (bool) and their counters (int); FreeCpNode, FacebookHelper and TwitterHelper
	//use the same strings as literals
	public const string KEY_PROMPT_RATING = "KEY_PROMPT_RATING";
	public const string KEY_PROMPT_RATING_COUNT = "KEY_PROMPT_RATING_COUNT";
	public const string KEY_PROMPT_FACEBOOK_SHARE = "KEY_PROMPT_FACEBOOK_SHARE";
	public const string KEY_PROMPT_FACEBOOK_SHARE_COUNT = "KEY_PROMPT_FACEBOOK_SHARE_COUNT";
	public const string KEY_PROMPT_FACEBOOK_INVITE = "KEY_PROMPT_FACEBOOK_INVITE";
	public const string KEY_PROMPT_FACEBOOK_INVITE_COUNT = "KEY_PROMPT_FACEBOOK_INVITE_COUNT";
	public const string KEY_PROMPT_FACEBOOK_INVITE_Repair = "KEY_PROMPT_FACEBOOK_INVITE_Repair";
	public const string KEY_PROMPT_TWITTER = "KEY_PROMPT_TWITTER";
	public const string KEY_PROMPT_TWITTER_COUNT = "KEY_PROMPT_TWITTER_COUNT";
	public const string KEY_PROMPT_GOOGLE = "KEY_PROMPT_GOOGLE";
	public const string KEY_PROMPT_GOOGLE_COUNT = "KEY_PROMPT_GOOGLE_COUNT";
	public const string KEY_PROMPT_PLAYMOBILE = "KEY_PROMPT_PLAYMOBILE";
	public const string KEY_PROMPT_PLAYMOBILE_COUNT = "KEY_PROMPT_PLAYMOBILE_COUNT";
	public const string Key_ingameReminder = "Key_ingameReminder";
	public const string KEY_PROMO = "KEY_PROMO";

	//keys of the records kept here
	const string KEY_SAVE_INDEX = "KEY_SAVE_INDEX";
	const string KEY_CP = "KEY_CP";
	const string KEY_DIAMOND = "KEY_DIAMOND";
	const string KEY_TECH_INVENTORY = "KEY_TECH_INVENTORY";
	const string KEY_SELECTED_TECH = "KEY_SELECTED_TECH";
	const string KEY_ITEM_RADAR = "KEY_ITEM_RADAR";
	const string KEY_CAR_STATS = "KEY_CAR_STATS";
	const string KEY_LASTCARSELECTED = "KEY_LASTCARSELECTED"; //written by LoadingScreen
	const string KEY_CAR_OWNED = "KEY_CAR_OWNED";
	const string KEY_PLAYER_POINT = "KEY_PLAYER_POINT";
	const string KEY_RANKED_WIN = "KEY_RANKED_WIN";
	const string KEY_RANKED_LOSS = "KEY_RANKED_LOSS";
	const string KEY_WINNING_STREAK = "KEY_WINNING_STREAK";
	const string KEY_MISSION_VAR = "KEY_MISSION_VAR";
	const string KEY_DAILY_MISSION_VAR = "KEY_DAILY_MISSION_VAR";
	const string KEY_MISSION_REWARD_TAKEN = "KEY_MISSION_REWARD_TAKEN";
	const string KEY_DAILY_MISSION_REWARD_TAKEN = "KEY_DAILY_MISSION_REWARD_TAKEN";
	const string KEY_RECORD_BEST = "KEY_RECORD_BEST";
	const string KEY_RECORD_LAST = "KEY_RECORD_LAST";
	const string KEY_TIP_DATA = "KEY_TIP_DATA";
	const string KEY_LOADING_TIP_CURSOR = "KEY_LOADING_TIP_CURSOR";
	const string KEY_FRIEND_LIST = "KEY_FRIEND_LIST";
	const string KEY_INBOX = "KEY_INBOX";
	const string KEY_USERNAME = "KEY_USERNAME";
	const string KEY_PASSWORD = "KEY_PASSWORD";
	const string KEY_USERID = "KEY_USERID";

	const string SAVE_HEADER = "SAVE1";
	const string UPLOAD_OK = "upload success";

	//what a new save starts with
	const int NEW_SAVE_CP = 50000;
	const int NEW_SAVE_DIAMONDS = 10;
	const int MISSION_VAR_COUNT = 40;
	const int DAILY_MISSION_VAR_COUNT = 15;
	const int RECORD_COUNT = 3;
	static readonly int[] newSaveInventory = (int[])RaceInfo.techInventory.Clone();
	static readonly int[] newSaveTech = (int[])RaceInfo.tech.Clone();

	/// <summary>The difficulty tier whose unlock lets a car be bought with CP (0: from the start), as MissionCategory.</summary>
	static readonly int[] carUnlockTier = { 0, 0, 2, 2, 3, 4, 5, 6, 7, 7, 8, 8, 9, 10 };

	/// <summary>Key to type ('i' or 's') of every key written here; read from KEY_SAVE_INDEX once.</summary>
	static Dictionary<string, char> savedKeys;

	/// <summary>Race and record data are read from the save once a run, by the first instance.</summary>
	static bool isRaceDataLoaded = false;

	/// <summary>Result of the last UploadFile/DownloadFile.</summary>
	bool lastTransferOk;

	void Awake()
	{
		instance = this;
		if (!isRaceDataLoaded)
		{
			isRaceDataLoaded = true;
			loadRaceData();
		}
	}

	//----- primitives -----

	public static bool loadBool(string key)
	{
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	public static void saveBool(string key, bool value)
	{
		saveInt(key, value ? 1 : 0);
	}

	public static int loadInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void saveInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		addToIndex(key, 'i');
	}

	public static void saveString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		addToIndex(key, 's');
	}

	static Dictionary<string, char> getIndex()
	{
		if (savedKeys == null)
		{
			savedKeys = new Dictionary<string, char>();
			List<string> entries = decodeList(PlayerPrefs.GetString(KEY_SAVE_INDEX, ""));
			if (entries != null)
			{
				foreach (string entry in entries)
				{
					if (entry.Length > 1)
						savedKeys[entry.Substring(1)] = entry[0];
				}
			}
		}
		return savedKeys;
	}

	static void addToIndex(string key, char type)
	{
		Dictionary<string, char> index = getIndex();
		char known;
		if (index.TryGetValue(key, out known) && known == type)
			return;
		index[key] = type;
		writeIndex();
	}

	static void writeIndex()
	{
		List<string> entries = new List<string>();
		foreach (KeyValuePair<string, char> pair in getIndex())
			entries.Add(pair.Value + pair.Key);
		PlayerPrefs.SetString(KEY_SAVE_INDEX, encodeList(entries));
	}

	//----- list encoding: "count,item,item..." with escaped items -----

	static string encodeList(List<string> items)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(items.Count);
		foreach (string item in items)
			sb.Append(',').Append(Uri.EscapeDataString(item ?? ""));
		return sb.ToString();
	}

	/// <summary>null when the text is not a list (a missing key).</summary>
	static List<string> decodeList(string text)
	{
		if (string.IsNullOrEmpty(text))
			return null;
		string[] parts = text.Split(',');
		int count;
		if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out count) || count != parts.Length - 1)
			return null;
		List<string> items = new List<string>(count);
		for (int i = 1; i < parts.Length; i++)
			items.Add(Uri.UnescapeDataString(parts[i]));
		return items;
	}

	static void saveStringList(string key, List<string> items)
	{
		saveString(key, encodeList(items));
	}

	static List<string> loadStringList(string key)
	{
		return decodeList(PlayerPrefs.GetString(key, ""));
	}

	static void saveIntList(string key, IEnumerable<int> values)
	{
		List<string> items = new List<string>();
		foreach (int v in values)
			items.Add(v.ToString(CultureInfo.InvariantCulture));
		saveStringList(key, items);
	}

	/// <summary>null when nothing (or something unreadable) is saved.</summary>
	static List<int> loadIntList(string key)
	{
		List<string> items = loadStringList(key);
		if (items == null)
			return null;
		List<int> values = new List<int>(items.Count);
		foreach (string item in items)
		{
			int v;
			if (!int.TryParse(item, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
				return null;
			values.Add(v);
		}
		return values;
	}

	static void saveBoolList(string key, List<bool> values)
	{
		List<int> ints = new List<int>();
		foreach (bool b in values)
			ints.Add(b ? 1 : 0);
		saveIntList(key, ints);
	}

	static List<bool> loadBoolList(string key)
	{
		List<int> ints = loadIntList(key);
		if (ints == null)
			return null;
		List<bool> values = new List<bool>(ints.Count);
		foreach (int v in ints)
			values.Add(v == 1);
		return values;
	}

	static void saveFloatArray(string key, float[] values)
	{
		List<string> items = new List<string>();
		foreach (float f in values)
			items.Add(f.ToString("R", CultureInfo.InvariantCulture));
		saveStringList(key, items);
	}

	/// <summary>Always count long: missing or short entries are 0.</summary>
	static float[] loadFloatArray(string key, int count)
	{
		float[] values = new float[count];
		List<string> items = loadStringList(key);
		if (items != null)
		{
			for (int i = 0; i < count && i < items.Count; i++)
				float.TryParse(items[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]);
		}
		return values;
	}

	/// <summary>The saved ints over a copy of the defaults (a shorter save keeps the later defaults).</summary>
	static int[] loadIntArray(string key, int[] defaults)
	{
		int[] values = (int[])defaults.Clone();
		List<int> saved = loadIntList(key);
		if (saved != null)
		{
			for (int i = 0; i < values.Length && i < saved.Count; i++)
				values[i] = saved[i];
		}
		return values;
	}

	//----- CP and diamonds -----

	public static void saveCP()
	{
		saveInt(KEY_CP, CarInfo.cpAvailable);
		saveInt(KEY_DIAMOND, CarInfo.diamondAvailable);
	}

	public static void loadCP()
	{
		CarInfo.cpAvailable = PlayerPrefs.GetInt(KEY_CP, NEW_SAVE_CP);
		CarInfo.diamondAvailable = PlayerPrefs.GetInt(KEY_DIAMOND, NEW_SAVE_DIAMONDS);
	}

	/// <summary>
	/// Adds to the saved CP only: CpDisplay counts CarInfo.cpAvailable up itself, and the saved
	/// total is right even if the count-up is cut short.
	/// </summary>
	public static void addCP(int amount)
	{
		saveInt(KEY_CP, PlayerPrefs.GetInt(KEY_CP, CarInfo.cpAvailable) + amount);
	}

	/// <summary>As addCP, for diamonds.</summary>
	public static void addDiamond(int amount)
	{
		saveInt(KEY_DIAMOND, PlayerPrefs.GetInt(KEY_DIAMOND, CarInfo.diamondAvailable) + amount);
	}

	//----- techs and items -----

	public static void saveInventory()
	{
		saveIntList(KEY_TECH_INVENTORY, RaceInfo.techInventory);
	}

	static void loadInventory()
	{
		RaceInfo.techInventory = loadIntArray(KEY_TECH_INVENTORY, newSaveInventory);
	}

	/// <summary>The three equipped techs (10 or 20 marks an empty slot).</summary>
	public static void saveSelectedTech()
	{
		saveIntList(KEY_SELECTED_TECH, RaceInfo.tech);
	}

	public static void loadTech()
	{
		RaceInfo.tech = loadIntArray(KEY_SELECTED_TECH, newSaveTech);
	}

	/// <summary>The radar (precise item marks on the track meter) has been bought.</summary>
	public static void saveItemRadar()
	{
		saveBool(KEY_ITEM_RADAR, true);
	}

	public static bool getItemRadar()
	{
		return loadBool(KEY_ITEM_RADAR);
	}

	//----- cars -----

	/// <summary>
	/// All cars in one string: a car an item, its fields joined by ':' in the order speed, engine,
	/// health, nitro, tech power, stun power, free TP, TP slots, unlocked, working, time broken.
	/// </summary>
	public static void saveAllCarStats()
	{
		List<string> cars = new List<string>();
		foreach (CarStats car in CarInfo.listCars)
		{
			int[] fields = {
				car.topSpeed, car.engine, car.health, car.nitro, car.techPower, car.stunPower,
				car.tpAvailable, car.maxTpAvailable, car.isUnlocked ? 1 : 0, car.isWorking ? 1 : 0, car.timeCarBroken
			};
			string[] texts = new string[fields.Length];
			for (int i = 0; i < fields.Length; i++)
				texts[i] = fields[i].ToString(CultureInfo.InvariantCulture);
			cars.Add(string.Join(":", texts));
		}
		saveStringList(KEY_CAR_STATS, cars);
	}

	/// <summary>
	/// Cars from the save over the car table's defaults; which cars can be bought with CP follows the
	/// saved difficulty unlocks; the raced car is the last one raced if it is still owned.
	/// </summary>
	public static void loadAllCarStats()
	{
		int count = CarInfo.listCarStatsDefault.Length;
		CarStats[] cars = new CarStats[count];
		List<string> saved = loadStringList(KEY_CAR_STATS);
		for (int i = 0; i < count; i++)
		{
			cars[i] = CarInfo.listCarStatsDefault[i].makeACopy();
			if (saved == null || i >= saved.Count)
				continue;
			string[] texts = saved[i].Split(':');
			int[] f = new int[11];
			bool ok = texts.Length == f.Length;
			for (int k = 0; ok && k < f.Length; k++)
				ok = int.TryParse(texts[k], NumberStyles.Integer, CultureInfo.InvariantCulture, out f[k]);
			if (!ok)
				continue;
			CarStats car = cars[i];
			car.topSpeed = f[0];
			car.engine = f[1];
			car.health = f[2];
			car.nitro = f[3];
			car.techPower = f[4];
			car.stunPower = f[5];
			car.tpAvailable = f[6];
			car.maxTpAvailable = f[7];
			car.isUnlocked = f[8] == 1 || i == 0;
			car.isWorking = f[9] == 1;
			car.timeCarBroken = f[10];
		}
		CarInfo.listCars = cars;

		for (int i = 0; i < CarInfo.unlockableViaCP.Length && i < carUnlockTier.Length; i++)
		{
			int tier = carUnlockTier[i];
			CarInfo.unlockableViaCP[i] = tier == 0 || loadBool(MissionCategory.KEY_DIFF_UNLOCKED + tier);
		}

		int last = PlayerPrefs.GetInt(KEY_LASTCARSELECTED, 0);
		CarInfo.selectedCar = (last >= 0 && last < count && cars[last].isUnlocked) ? last : 0;
		CarInfo.currentCar = CarInfo.selectedCar;
		CarInfo.carStateTemp = cars[CarInfo.currentCar].makeACopy();
	}

	//----- missions -----

	public static void saveMissions()
	{
		if (MissionGrid.list_missionVar != null)
			saveIntList(KEY_MISSION_VAR, MissionGrid.list_missionVar);
		if (MissionGrid.list_dailymissionVar != null)
			saveIntList(KEY_DAILY_MISSION_VAR, MissionGrid.list_dailymissionVar);
		if (MissionGrid.hasRewardTaken != null)
			saveBoolList(KEY_MISSION_REWARD_TAKEN, MissionGrid.hasRewardTaken);
		if (MissionGrid.hasDailyRewardTaken != null)
			saveBoolList(KEY_DAILY_MISSION_REWARD_TAKEN, MissionGrid.hasDailyRewardTaken);
	}

	/// <summary>Always leaves all four lists made, at least as long as their counters need.</summary>
	public static void loadMissions()
	{
		MissionGrid.list_missionVar = padList(loadIntList(KEY_MISSION_VAR), MISSION_VAR_COUNT, 0);
		MissionGrid.list_dailymissionVar = padList(loadIntList(KEY_DAILY_MISSION_VAR), DAILY_MISSION_VAR_COUNT, 0);
		MissionGrid.hasRewardTaken = padList(loadBoolList(KEY_MISSION_REWARD_TAKEN), MISSION_VAR_COUNT, false);
		MissionGrid.hasDailyRewardTaken = padList(loadBoolList(KEY_DAILY_MISSION_REWARD_TAKEN), DAILY_MISSION_VAR_COUNT, false);
	}

	static List<T> padList<T>(List<T> list, int count, T value)
	{
		if (list == null)
			list = new List<T>();
		while (list.Count < count)
			list.Add(value);
		return list;
	}

	//----- records, ranked results, points -----

	/// <summary>Best and last distance of each course mode (RaceInfo.MODE_*).</summary>
	public static void saveRecord()
	{
		if (RaceInfo.RecordTimeBest != null)
			saveFloatArray(KEY_RECORD_BEST, RaceInfo.RecordTimeBest);
		if (RaceInfo.RecordTimeLast != null)
			saveFloatArray(KEY_RECORD_LAST, RaceInfo.RecordTimeLast);
	}

	public static void loadRecordTimes()
	{
		RaceInfo.RecordTimeBest = loadFloatArray(KEY_RECORD_BEST, RECORD_COUNT);
		RaceInfo.RecordTimeLast = loadFloatArray(KEY_RECORD_LAST, RECORD_COUNT);
	}

	/// <summary>Ranked wins and losses, and the current online winning streak.</summary>
	public static void saveWinLossRatio()
	{
		saveInt(KEY_RANKED_WIN, RaceInfo.rankedWin);
		saveInt(KEY_RANKED_LOSS, RaceInfo.rankedLoss);
		saveInt(KEY_WINNING_STREAK, CarInfo.mulWinningStreak);
	}

	public static void loadWinLossRatio()
	{
		RaceInfo.rankedWin = PlayerPrefs.GetInt(KEY_RANKED_WIN, 0);
		RaceInfo.rankedLoss = PlayerPrefs.GetInt(KEY_RANKED_LOSS, 0);
		CarInfo.mulWinningStreak = PlayerPrefs.GetInt(KEY_WINNING_STREAK, 0);
	}

	/// <summary>Player points (PP) and the number of cars bought.</summary>
	public static void savePlayerPoint()
	{
		saveInt(KEY_PLAYER_POINT, RaceInfo.playerPoint);
		saveInt(KEY_CAR_OWNED, CarInfo.carOwned);
	}

	public static void loadPlayerPoint()
	{
		RaceInfo.playerPoint = PlayerPrefs.GetInt(KEY_PLAYER_POINT, 0);
		int unlocked = 0;
		foreach (CarStats car in CarInfo.listCars)
		{
			if (car.isUnlocked)
				unlocked++;
		}
		CarInfo.carOwned = PlayerPrefs.GetInt(KEY_CAR_OWNED, unlocked);
	}

	//----- tips -----

	/// <summary>The tutorial's tip flags in TutorialManager's order, or null when none are saved.</summary>
	public static List<bool> loadTipData()
	{
		return loadBoolList(KEY_TIP_DATA);
	}

	public static void saveTipData(List<bool> flags)
	{
		saveBoolList(KEY_TIP_DATA, flags);
	}

	public static int getLoadingTipCursor()
	{
		return loadInt(KEY_LOADING_TIP_CURSOR);
	}

	public static void saveLoadingTipCursor(int cursor)
	{
		saveInt(KEY_LOADING_TIP_CURSOR, cursor);
	}

	//----- friends and inbox -----

	/// <summary>The chat friend names, or null when none were saved.</summary>
	public static List<string> loadFriendList()
	{
		return loadStringList(KEY_FRIEND_LIST);
	}

	public static void saveFriendList(List<string> names)
	{
		saveStringList(KEY_FRIEND_LIST, names);
	}

	/// <summary>The inbox, or null when none was saved. Saved as one list of sender, text, date, read (1/0) a message.</summary>
	public static InboxGrid.InboxContents getInboxConents()
	{
		List<string> items = loadStringList(KEY_INBOX);
		if (items == null || items.Count % 4 != 0)
			return null;
		List<string> sender = new List<string>();
		List<string> content = new List<string>();
		List<string> date = new List<string>();
		List<bool> read = new List<bool>();
		for (int i = 0; i < items.Count; i += 4)
		{
			sender.Add(items[i]);
			content.Add(items[i + 1]);
			date.Add(items[i + 2]);
			read.Add(items[i + 3] == "1");
		}
		return new InboxGrid.InboxContents(sender, content, date, read);
	}

	public static void saveInbox(InboxGrid.InboxContents inbox)
	{
		List<string> items = new List<string>();
		for (int i = 0; i < inbox.sender.Count; i++)
		{
			items.Add(inbox.sender[i]);
			items.Add(i < inbox.content.Count ? inbox.content[i] : "");
			items.Add(i < inbox.date.Count ? inbox.date[i] : "");
			items.Add(i < inbox.isread.Count && inbox.isread[i] ? "1" : "0");
		}
		saveStringList(KEY_INBOX, items);
	}

	//----- account -----

	/// <summary>[0] user name, [1] password; null when no account is saved.</summary>
	public static List<string> getUserNamePass()
	{
		string name = PlayerPrefs.GetString(KEY_USERNAME, "");
		if (name.Length == 0)
			return null;
		List<string> list = new List<string>();
		list.Add(name);
		list.Add(PlayerPrefs.GetString(KEY_PASSWORD, ""));
		return list;
	}

	/// <summary>The registered account's id; -1 when none is saved (a guest's id is never saved).</summary>
	public static int getUserID()
	{
		return PlayerPrefs.GetInt(KEY_USERID, -1);
	}

	public static void saveUserNameAndPassword(string username, string password)
	{
		saveString(KEY_USERNAME, username);
		saveString(KEY_PASSWORD, password);
	}

	/// <summary>The whole UserInfo: name, password and id.</summary>
	public static void SaveUserData()
	{
		saveUserNameAndPassword(UserInfo.username, UserInfo.password);
		saveInt(KEY_USERID, UserInfo.userid);
	}

	//----- everything -----

	public static void saveAll()
	{
		saveCP();
		saveInventory();
		saveSelectedTech();
		saveAllCarStats();
		saveMissions();
		saveRecord();
		saveWinLossRatio();
		savePlayerPoint();
		SaveUserData();
	}

	/// <summary>What the race and menus keep in RaceInfo and MissionGrid (CarInfo and UserInfo read theirs themselves).</summary>
	static void loadRaceData()
	{
		loadInventory();
		loadTech();
		loadMissions();
		loadRecordTimes();
		loadWinLossRatio();
		RaceInfo.playerPoint = PlayerPrefs.GetInt(KEY_PLAYER_POINT, 0);
	}

	/// <summary>Every static from the save as it now is (after a cloud replace or a reset); a missing key gives a new save's value.</summary>
	static void loadAll()
	{
		loadCP();
		loadAllCarStats();
		loadPlayerPoint();
		loadRaceData();
		CarInfo.upgradeCost = 0;
		CarInfo.maxSpeedAchieved = 0f;
		CarInfo.maxCarwreckWithOneRocket = 0;

		List<string> account = getUserNamePass();
		UserInfo.username = account != null ? account[0] : "";
		UserInfo.password = account != null ? account[1] : "";
		UserInfo.userid = getUserID();

		foreach (CourseMission mission in CourseMission.list)
		{
			mission.isCompleted = loadBool(CourseMission.KEY_MISSION_COMPLESION + mission.missionId);
			mission.isDailyCompleted = loadBool(CourseMission.KEY_MISSION_COMPLESION_DAILY + mission.missionId);
		}
	}

	static void deleteSave()
	{
		foreach (string key in getIndex().Keys)
			PlayerPrefs.DeleteKey(key);
		getIndex().Clear();
		PlayerPrefs.DeleteKey(KEY_SAVE_INDEX);
	}

	//----- cloud save -----

	/// <summary>The whole save as the cloud text (see the class comment).</summary>
	static string exportSave()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(SAVE_HEADER).Append('\n');
		foreach (KeyValuePair<string, char> pair in getIndex())
		{
			if (!PlayerPrefs.HasKey(pair.Key))
				continue;
			string value = pair.Value == 'i'
				? PlayerPrefs.GetInt(pair.Key, 0).ToString(CultureInfo.InvariantCulture)
				: Uri.EscapeDataString(PlayerPrefs.GetString(pair.Key, ""));
			sb.Append(pair.Value).Append(' ').Append(Uri.EscapeDataString(pair.Key)).Append(' ').Append(value).Append('\n');
		}
		return sb.ToString();
	}

	/// <summary>Replaces the local save with a cloud text; false (and nothing changed) if it is not one.</summary>
	static bool importSave(string text)
	{
		if (text == null)
			return false;
		string[] lines = text.Replace("\r", "").Split('\n');
		if (lines[0] != SAVE_HEADER)
			return false;
		List<string[]> entries = new List<string[]>();
		for (int i = 1; i < lines.Length; i++)
		{
			if (lines[i].Length == 0)
				continue;
			string[] parts = lines[i].Split(' ');
			int n;
			if (parts.Length != 3 || (parts[0] != "i" && parts[0] != "s")
				|| (parts[0] == "i" && !int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out n)))
				return false;
			entries.Add(parts);
		}

		deleteSave();
		foreach (string[] parts in entries)
		{
			string key = Uri.UnescapeDataString(parts[1]);
			if (key == KEY_SAVE_INDEX)
				continue;
			if (parts[0] == "i")
				saveInt(key, int.Parse(parts[2], CultureInfo.InvariantCulture));
			else
				saveString(key, Uri.UnescapeDataString(parts[2]));
		}
		PlayerPrefs.Save();
		return true;
	}

	static string cloudUrl(string url, string mode, string user)
	{
		return url + (url.Contains("?") ? "&" : "?") + "mode=" + mode + "&user=" + WWW.EscapeURL(user)
			+ "&hash=" + MD5.Md5Sum(user + Queries.getSecretKey());
	}

	static void showMessage(string message)
	{
		Debug.Log(message);
		if (TutorialManager.instance != null)
			TutorialManager.instance.onErrorMessage(message);
	}

	/// <summary>Backs the current player's save up to the cloud (a guest has no cloud account).</summary>
	public void sendToCloud()
	{
		if (UserInfo.isGuest())
			return;
		StartCoroutine(UploadFile(UserInfo.username, Queries.ES2PHPADDRESS));
	}

	/// <summary>Sends the whole local save to the cloud under user.</summary>
	public IEnumerator UploadFile(string user, string url)
	{
		lastTransferOk = false;
		WWWForm form = new WWWForm(); // the save holds the password: it goes in the body, not the URL
		form.AddField("data", exportSave());
		WWW www = new WWW(cloudUrl(url, "upload", user), form);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("save upload failed: " + www.error);
		}
		else if (www.text.Trim() != UPLOAD_OK)
		{
			Debug.Log("save upload refused: " + www.text);
		}
		else
		{
			Debug.Log("save uploaded for " + user);
			lastTransferOk = true;
		}
	}

	/// <summary>
	/// Fetches user's cloud save and makes it the local save, then reads it into the game (the account
	/// included, as the save holds its name, password and id). With reloadTitle the title scene is
	/// loaded again, so every menu shows the new save and the login routine runs for the new account.
	/// </summary>
	public IEnumerator DownloadFile(string user, string url, bool reloadTitle)
	{
		lastTransferOk = false;
		WWW www = new WWW(cloudUrl(url, "download", user));
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			showMessage("FAILED TO LOAD SAVEDATA, PLEASE CHECK YOUR INTERNET CONNECTION.");
			yield break;
		}
		if (!importSave(www.text))
		{
			showMessage("NO SAVEDATA FOUND FOR " + user + ".");
			yield break;
		}
		loadAll();
		if (!UserInfo.username.Equals(user))
		{
			//the save was made before its account had this name
			UserInfo.username = user;
			SaveUserData();
		}
		lastTransferOk = true;
		Debug.Log("save downloaded for " + user);
		if (reloadTitle)
			reloadTitleScreen();
	}

	/// <summary>Backs up the current account's save (a guest has no cloud copy), then logs in as newUser with newUser's cloud save.</summary>
	public IEnumerator backupThenReplace(string oldUser, string newUser, bool reloadTitle)
	{
		if (!UserInfo.isGuest())
		{
			yield return UploadFile(oldUser, Queries.ES2PHPADDRESS);
			if (!lastTransferOk)
			{
				showMessage("FAILED TO BACKUP SAVEDATA, PLEASE CHECK YOUR INTERNET CONNECTION.");
				yield break;
			}
		}
		yield return DownloadFile(newUser, Queries.ES2PHPADDRESS, reloadTitle);
	}

	/// <summary>
	/// Logout: backs up user's save, then wipes the local save and starts the title again with no
	/// account, where TitleScreenManager makes a new guest. Nothing is wiped if the backup fails.
	/// </summary>
	public IEnumerator backupThenReset(string user)
	{
		yield return UploadFile(user, Queries.ES2PHPADDRESS);
		if (!lastTransferOk)
		{
			showMessage("FAILED TO BACKUP SAVEDATA, PLEASE CHECK YOUR INTERNET CONNECTION.");
			yield break;
		}
		deleteSave();
		PlayerPrefs.Save();
		loadAll();
		reloadTitleScreen();
	}

	static void reloadTitleScreen()
	{
		TitleScreenManager.isFirstLaunch = true;
		NaviInfo.nextScreen = NaviInfo.UISCREEN_TITLE;
		NaviInfo.popUpCount = 0;
		Application.LoadLevel("TitleScreen");
	}
}
