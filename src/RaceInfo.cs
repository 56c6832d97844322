/*
 * Process-wide static state that screens and race scripts share: bet amounts, player name, race
 * results, ranked record and per-technology counts. Other classes read and write these fields
 * directly, so values last only for the running session unless something saves them.
 */
using UnityEngine;

public static class RaceInfo
{
	public static int GameVersion = 12;
	public static int tempBetAmount = 0;
	public static int tempBetDiamond = 0;

    public static int betAmount = 100000;
    public static int betDiamond = 0;

    public static string PlayerName = "Player";

    public static float totalDistanceRan = 1001;
    public static bool hasnoDamageBonus = true;
    public static int CPWON = 1000;
    public static int DIAMONDWON = 2;
    public static int CourseSelected = 0;

    public static bool isSinglePlayer = true;

    public static bool pauseGame = false;

    public const int DestroyPrize_Car = 20;
    public const int DestroyPrize_Heli = 1000;
    public const int DestroyPrize_Police = 500;

    /// <summary>
    /// Each seven-element tech array is indexed by the KEY_ constants below, from 0 for turbo to 6
    /// for repair; e.g. techInventory[KEY_REPAIR] is the repair kit count.
    /// </summary>
    public static int[] techCountInRace = { 10, 8, 4, 4, 10, 7, 3 };
	public static int[] techEarnedInRace = new int[7];
	public static int[] techCarriable = {3, 8, 4, 4, 10, 8, 5};
	
	public static int[] techCarriable_Multiplayer = {3, 8, 4, 4, 10, 8, 5};
	public static int[] techInventory = {10, 10, 10, 10, 10, 10, 10};

    /// <summary>
    /// Record arrays are indexed by these; RecordPane keeps its distance record under MODE_NKM.
    /// </summary>
    public const int MODE_2KM = 0; //2KM
    public const int MODE_4KM = 1; //4KM
    public const int MODE_NKM = 2; //NKM

    public static int[] tech = { 2, 5, 10 };

    public const int KEY_TURBO = 0;
    public const int KEY_SHOCK = 1;
    public const int KEY_ROCKET = 2;
    public const int KEY_SHIELD = 3;
    public const int KEY_MAINGUN = 4;
    public const int KEY_BACKGUN = 5;
    public const int KEY_REPAIR = 6;

    public static int lastUIScreen; //the last screen player was on

    public static float currentCourseLength = 8000;

    public static int rankedWin = 0;
    public static int rankedLoss = 0;
    public static int playerPoint = 0;

    public static float[,] rankedFinishedTime = new float[,] { { 90f, 75f, 60f, 45f, 40f }, { 135f, 120f, 110f, 90f, 85f }, { 2000f, 4000f, 10000f, 20000f, 40000f } };
    public static int totalPlayer = 3;

	/// <summary>
	/// Null until loaded; RecordPane checks for null and calls SaveDataManager.loadRecordTimes
	/// before use.
	/// </summary>
	public static float[] RecordTimeBest;
	public static float[] RecordTimeLast;

    public static bool flg_raceFinished = false;
    public static float raceTime = 0f;
    public static float playerPos = 0f;
    public static int[] prizeMoney;

    public static BetterList<string> winnerNames;
}
