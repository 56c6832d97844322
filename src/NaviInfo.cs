/*
 * Holds static navigation state shared across screens. The constants number the UI screens, and
 * previousUIScreen and nextScreen record where a screen came from and which one should open next,
 * as NoCPPrompt does when sending the player to the shop.
 */
using UnityEngine;

public class NaviInfo : MonoBehaviour {
	
	//public constants
	public const int UISCREEN_TITLE = 0;
	public const int UISCREEN_MODESELECT = 1;
	public const int UISCREEN_MULTIPLAYER = 2;
	public const int UISCREEN_SHOP = 3;
	public const int UISCREEN_RACEFINISHED = 4;
	public const int UISCREEN_GARAGE = 5;
	public const int UISCREEN_CARWRECKED = 6;
	public const int UISCREEN_MULTIPLAYER_FINISH = 7;
	public const int UISCREEN_MULTIPLAYER_DISCONNECT = 8;
	public const int UISCREEN_MISSION_FINISH = 9;
	public const int UISCREEN_MISSIONSELECT = 10;
	public const int UISCREEN_DIFFSELECT = 11;
	
	public static bool isInSinglePlayer;
	public static bool isInGarage;
	
	//navigation infomation
	public static int previousUIScreen;
	public static int nextScreen;
	public static int popUpCount = 0;
}
