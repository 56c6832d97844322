/*
 * Picks which menu opens when the title scene starts, based on NaviInfo.nextScreen as set before
 * the scene loaded. It first clears the popup count and leaves any Photon room still joined. It
 * then either creates a guest account when no username is stored or routes to the finish, mode,
 * mission, garage or multiplayer screens, with the title panel as the fallback. The static
 * isFirstLaunch flag lasts across scene loads: the inbox check runs only when it is false, and the
 * normal login only when it is true.
 */
using UnityEngine;

public class TitleScreenManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads, and Start sets it to false at the end.
    /// Only the first Start in a process sees true.
    /// </summary>
    public static bool isFirstLaunch = true;

    public CourseSelectHelper modeHelper;
    public DifficultySelect diffSelect;
    public CourseMissionGrid missionSelect;
    public GameObject[] mobileLinkBtn;
    public GoogleAnalyticsV3 GA3;
    public MultiplayerPan multiplayerPan;
    public LoginMenu loginMenu;
    public InboxGrid inboxGrid;
    public PanelEnter mTitlePan;
    public SinglePlayerFinish playerFinish;
    public MultiplayerFinish multiPlayerFinish;
    public SinglePlayerPane playerSinglePane;
    public GarageManager garageManager;
    public UICarModel uicarModel;

    // Use this for initialization
    void Start()
    {
        NaviInfo.popUpCount = 0;

        // Skipped on the first launch; on each later entry, messages are checked for the stored
        // username.
        if (!isFirstLaunch)
            StartCoroutine(inboxGrid.checkForMessage(UserInfo.username));

        // Both branches leave the room and reset currentRoomPos; when CourseSelected is 0 the
        // kicked flag is also cleared first.
        if (PhotonNetwork.room != null)
        {
            //leave room here
            if (RaceInfo.CourseSelected == 0)
            {
                Debug.Log("call leave room");
                MultiplayerPan.flg_kicked = false;
                PhotonNetwork.LeaveRoom();
                InfinityOnlineManager.currentRoomPos = 0;
            }
            else
            {
                PhotonNetwork.LeaveRoom();
                InfinityOnlineManager.currentRoomPos = 0;
            }
        }

        // Deactivated first so that each branch below decides for itself whether to reopen the
        // title through onEnter.
        mTitlePan.gameObject.SetActive(false);
        // An empty username means there is no account yet, so a guest account is created and
        // nextScreen is ignored.
        if (UserInfo.username.Equals(string.Empty))
        {
            loginMenu.createGuestAccount();
            mTitlePan.onEnter();
        }
        else if (NaviInfo.nextScreen == NaviInfo.UISCREEN_RACEFINISHED)//from a single player race
        {
            playerFinish.gameObject.SetActive(true);
            playerFinish.onEnter();

        }
        else if (NaviInfo.nextScreen == NaviInfo.UISCREEN_CARWRECKED)//from practice race
        {
            playerFinish.gameObject.SetActive(true);
            playerFinish.onEnter();
        }
        else if (NaviInfo.nextScreen == NaviInfo.UISCREEN_MODESELECT)//from practice mode
        {
            modeHelper.onEnter();
        }
        else if (NaviInfo.nextScreen == NaviInfo.UISCREEN_MISSIONSELECT)//mission mode
        {
            modeHelper.onEnter();
            missionSelect.onEnterMissionSelect(MissionCategory.lastCategoryId);
        }
        else if (NaviInfo.nextScreen == NaviInfo.UISCREEN_GARAGE)//from garage
        {
            garageManager.gameObject.SetActive(true);
            garageManager.onEnter();
        }
        else if (NaviInfo.nextScreen == NaviInfo.UISCREEN_MULTIPLAYER_FINISH)//from multiplayerfinish page
        {
            // The room connection is dropped through multiplayerPan before the multiplayer results
            // are shown.
            multiplayerPan.disconnectFromRoom();
            multiPlayerFinish.gameObject.SetActive(true);
            multiPlayerFinish.onEnter();
        }
        else if (NaviInfo.nextScreen == NaviInfo.UISCREEN_MULTIPLAYER_DISCONNECT)
        {
            TutorialManager.instance.onErrorMessage(
                "DISCONNECTED FROM SERVER, PLEASE CHECK YOUR INTERNET CONNECTION.");
            mTitlePan.onEnter();
        }
        else
        {
            // Any other nextScreen value lands on the title screen.
            mTitlePan.onEnter();
            if (isFirstLaunch)
                loginMenu.doNormalLoginRutine();
        }
        // Cleared after routing, so every later Start skips the login routine and runs the inbox
        // check.
        isFirstLaunch = false;

        // Link buttons are shown only on non-mobile platforms.
        foreach (GameObject linkBtn in mobileLinkBtn)
            linkBtn.SetActive(!PlatformInfo.isMobile);
    }

    private void checkForFeebackPrompt()
    {
        Debug.Log("game played " + MissionGrid.list_missionVar[0]);
    }
}
