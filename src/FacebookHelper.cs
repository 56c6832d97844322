/*
 * Wraps Facebook SDK calls for login, friend loading, link sharing and app requests, and turns
 * their results into in-game rewards and UI updates. Start initializes the SDK on canvas, then
 * asks the player to log in, or on Android when the Facebook app is installed. LoginToFacebook
 * initializes the SDK first when needed and then opens the read-permission login. After login, a
 * pending friend-pick action reopens the invite flow, which fills the invite grid from a cached
 * friend list or from a single Graph API query. The static isDisplayingFacebookGui flag is set
 * while SDK dialogs are up, and Update mirrors it onto the click-through blocker. The invite-mode
 * flags chosen by the onInviteFor methods decide which branch of the request callback pays out.
 */
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;
using System.Linq;



/// <summary>
/// this class is serves as the helper layer while communicating with Facebook's SDK.
/// </summary>
public class FacebookHelper : MonoBehaviour {
    /// <summary>
    /// currentAction holds one of these values or -1 for no pending action; loginEnd acts only on
    /// ACTION_PICKFRIEND.
    /// </summary>
    private const int ACTION_PICKFRIEND = 0;
    private const int ACTION_POST = 1;
    /// <summary>
    /// Static, so every instance shares it; it is set true before the login dialog and cleared in
    /// loginEnd, queryFriendList and feedCallback.
    /// </summary>
    public static bool isDisplayingFacebookGui = false;
    private int currentAction = -1;
    /// <summary>
    /// Graph API path that asks for the user's id and names plus up to 400 friends and 400
    /// invitable friends, each with first_name, id and last_name; APICallback parses the response.
    /// </summary>
    private string meQueryString = "/v2.0/me?fields=id," +
        "first_name,last_name," +
        "friends.limit(400).fields(first_name,id,last_name)," +
        "invitable_friends.limit(400).fields(first_name,id,last_name)";

    public FreeCpGrid freecpGrid;
    public AppReqGrid inviteGrid;
    public PopupPrompt invitePopup;
    public PopupPrompt sharePopup;
    public PopupPrompt loginPrompt;

	public bool loginOnStart = false;
	private bool listenToLogin;

    //use to block click throughs when facebook's gui is up
    public GameObject clickthroughBlocker;

    public UIInput inputeUserName;
    public InappPurchasePan purchasePan;
    public PopupPrompt FriendPicker;
    /// <summary>
    /// Raw deserialized friend entries from the last successful query; static, so they are shared
    /// across instances.
    /// </summary>
    private static List<object> friends = null;
    
    /// <summary>
    /// Invite-mode flags read by uprequestRewardCallback: isInviteForNothing is checked first, then
    /// isInviteForReward chooses between the reward and the car repair.
    /// </summary>
    private bool isInviteForReward = true;
    private bool isInviteForNothing = false;

    public string FriendSelectorTitle = String.Empty;
    public string FriendSelectorMessage = "Derp";

    /// <summary>
    /// Count of ids in the last app request, appended to the analytics label in the request
    /// callback.
    /// </summary>
    private int totalFriendInvited = 0;
    private string[] FriendFilterTypes = 
    {
        "None (default)",
        "app_users",
        "app_non_users"
    };
    private List<string> FriendFilterGroupNames = new List<string>();
    private List<string> FriendFilterGroupIDs = new List<string>();
    // make sure the payload is well-formed empty JSON
    public string FriendSelectorData = "{}";
    public string FriendSelectorExcludeIds = String.Empty;
    public string FriendSelectorMax = String.Empty;
    public PromptRepair repairPrompt;
    public GoogleAnalyticsV3 GA3;

    private int FriendFilterSelection;
    private int NumFriendFilterGroups;
    /// <summary>
    /// Friends as id/first_name/last_name maps; null until APICallback succeeds, after which
    /// onInviteButton reuses it instead of querying again.
    /// </summary>
    public List<Dictionary<string, string>> friendList = null;

    public PopupPrompt facebookLoginPrompt;

    /******************************************************/
    /*standard start*/
    private void Start() {
        // On canvas, init is followed by a login prompt if the player is not logged in; on
        // Android, init runs only when the Facebook app exists and shows no prompt. Other
        // platforms get init later from LoginToFacebook.
        if (PlatformInfo.currentPlatform == PlatformInfo.Platform.canvas && !FB.IsInitialized)
            initThenAskLogin();
        else if (PlatformInfo.currentPlatform == PlatformInfo.Platform.android && PlatformInfo.isFacebookInstalled && !FB.IsInitialized)
            FB.Init(null, null, null);
    }

    /*standard update*/
    private void Update() {
        // Checked every frame, so the blocker follows the flag whichever callback changes it.
        if (isDisplayingFacebookGui) {
            clickthroughBlocker.SetActive(true);
        } else {
            clickthroughBlocker.SetActive(false);
        }
    }
    
    /******************************************************/
    /*
     * login to facebook. used by all feature function down below.
     */
    public void LoginToFacebook() {
		
		
        // A player who is already logged in gets nothing here; an uninitialized SDK is initialized
        // with initCallback_login as its completion, so login follows init.
        if (FB.IsInitialized) {
            if (!FB.IsLoggedIn) {
                initCallback_login();
            }
        } else {
            initThenLogin();
        }
    }

    private void initCallback_login() {
        Debug.Log("init...");
        
        isDisplayingFacebookGui = true;
        // The result is delivered to loginEnd, which clears the GUI flag.
        FB.LogInWithReadPermissions("email,public_profile,user_friends", loginEnd);
    }

    private void loginEnd(FBResult result) {
        isDisplayingFacebookGui = false;
        // On error the pending action stays recorded but is not run.
        if (result.Error != null) {
            Debug.Log("FAILED TO LOGIN... " + result.Error);
            TutorialManager.instance.onErrorMessage("UNABLE TO LOGIN TO FACEBOOK" );
            return;
        }
        
        // Resumes the invite flow started by onInvitePopupBtn; a login closed without an error
        // leaves IsLoggedIn false, so nothing happens.
        if (currentAction == ACTION_PICKFRIEND && FB.IsLoggedIn) {
            onInviteButton();
        }
    }
    /******************************************************/
    /*query friends*/
    private void queryFriendList() {
        isDisplayingFacebookGui = false;
        // The response goes to APICallback, which fills friends and friendList and loads the
        // invite grid.
        FB.API(meQueryString, HttpMethod.GET, APICallback);
    }

    private void APICallback(FBResult result) {
        Debug.Log("api callback");
        if (result.Error != null) {
            Debug.Log("fail to get friend list... " + result.Error);
            TutorialManager.instance.onErrorMessage("FAILED TO LOAD FRIENDLIST, PLEASE TRY AGAIN LATER");
            return;
        }
        Debug.Log(result.Text);
        // The response text is parsed into friend objects, and GetFriendList then copies only
        // their three string fields.
        friends = FacebookUtil.DeserializeJSONFriends(result.Text);
        friendList = GetFriendList(friends);
        Debug.Log("outputing friend list, " + friendList.Count);
		inviteGrid.loadGrid(friendList);
    }
    /******************************************************/
    /*feed function*/
    public void onFeedButton() {
        // Sharing needs both the installed app and a login; without either, an error or the login
        // prompt shows and no share dialog opens.
        if (!PlatformInfo.isFacebookInstalled) {
            TutorialManager.instance.onErrorMessage("FACEBOOK APP NOT FOUND,\n FACEBOOK APP IS REQUIRED FOR THE FUNCTION");
            return;
        }

        if (!FB.IsLoggedIn) {
            loginPrompt.onEnterWithTitleChange("FACEBOOK LOGIN REQUIRED!", "THIS ACTION REQUIRES FACEBOOK LOGIN.");
            return;
        }

        // The result goes to feedCallback, which grants the share reward unless the response
        // reports a cancel.
        FB.ShareLink("https://videos.example/game/trailer",
                      "Check out this awsome game",
                      "We should play it together", string.Empty, feedCallback);
    }
    /******************************************************/
    /*invite friend functions*/
    //for here and start and vehicle selcetion pan, by button
    //display friend selecter after login
    public void onInviteButton() {
        if (!PlatformInfo.isFacebookInstalled) {
            TutorialManager.instance.onErrorMessage("FACEBOOK APP NOT FOUND,\n FACEBOOK APP IS REQUIRED FOR THE FUNCTION");
            return;
        }

        // When logged in, the grid opens and is filled from the cache or a fresh query; otherwise
        // the invite popup opens, and its button calls onInvitePopupBtn.
        if (FB.IsLoggedIn) {
			inviteGrid.onEnter();
            if (friendList != null) {
				inviteGrid.loadGrid(friendList);
			} else {
				queryFriendList();
			}
            return;
        }
        invitePopup.onEnter();
    }
    
    /// <summary>
    /// Clearing both flags sends the request result to the repair branch, which sets the reward flag back.
    /// </summary>
    public void onInviteForCarfix() {
        isInviteForReward = false;
        isInviteForNothing = false;
        if (FB.IsLoggedIn) {
            onInviteButton();
        } else {
            onInvitePopupBtn();
        }
    }

    /// <summary>
    /// Unlike the other entry points this does not branch on login, because onInviteButton shows
    /// the invite popup itself when the player is logged out.
    /// </summary>
    public void onInviteForReward() {
        isInviteForReward = true;
        isInviteForNothing = false;
        onInviteButton();
        return;
    }

    public void onInviteForNothing() {
        // Only this flag is set here; isInviteForReward keeps its previous value for later
        // requests once this flag is cleared.
        isInviteForNothing = true;
        if (FB.IsLoggedIn) {
            onInviteButton();
        } else {
            onInvitePopupBtn();
        }
        return;
    }
    //invite popup
    public void onInvitePopupBtn() {
        // Recorded so that loginEnd reopens the invite flow after a successful login.
        currentAction = ACTION_PICKFRIEND;
        LoginToFacebook();
    }
    
    /******************************************************/
    /*callbacks*/
    private void feedCallback(FBResult result) {
        Debug.Log("feed callback...");
        
        isDisplayingFacebookGui = false;
        if (result != null) {
            // The result text is parsed as JSON; a non-object result or a "cancelled" key counts
            // as no share and gives no reward.
            var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
            object obj = 0;
            if (dict == null || dict.TryGetValue("cancelled", out obj)) {
                Debug.Log("cancel or error, no reward");
            } else {
                GA3.LogEvent("Social", "FacebookShare-"+PlatformInfo.currentPlatform, UserInfo.username, 1);
                // Marks the share node as done; freecpGrid.updateList below rereads this key to
                // dim the node.
                SaveDataManager.saveBool("KEY_PROMPT_FACEBOOK_SHARE", true);
                Debug.Log("get rewards right here!!!!!!!!!!!!");
                TutorialManager.instance.onErrorMessage("RECEIVED 30,000 CP!", 2);
                CpDisplay.current.AddCpWithAnimation(30000);
                sharePopup.onExit();
                freecpGrid.updateList();
            }
        } else {
            Debug.Log("result is null");
        }
    }


    public void SendAppRequestToFriends(string[] friendsID) {
		// Stored so the reward or repair analytics label can include how many ids were sent.
		totalFriendInvited = friendsID.Length;
        Debug.Log("list of Ids");
        foreach (string s in friendsID) {
            Debug.Log(s);
        }
        // Sends the request to the given ids with the title "Let's Play!"; the response goes to
        // uprequestRewardCallback.
        FB.AppRequest(
            "Play this game with me!",
            friendsID,
            null,
            null,
            null,
            string.Empty,
            "Let's Play!",
            uprequestRewardCallback
            );
    }

    //reward callback!!
    public void uprequestRewardCallback(FBResult result) {
        Debug.Log("uprequestRewardCallback");
        if (result != null) {
            var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
            object obj = 0;
            // Checks run in order: a cancel or parse failure pays nothing, invite-for-nothing
            // shows a confirmation and clears its flag, and otherwise a "request" key must be
            // present before the reward or the repair is paid. A response with neither key does
            // nothing.
            if (dict == null || dict.TryGetValue("cancelled", out obj)) {
                Debug.Log("cancel or error, no reward");
            } else if (isInviteForNothing) {
                TutorialManager.instance.onErrorMessage("INVITATION SENT!", 2);
                isInviteForNothing = false;
                inviteGrid.onExit();
            } else if (dict.TryGetValue("request", out obj)) {
                if (isInviteForReward) {
                    Debug.Log("get rewards right here!!!!!!!!!!!!");
                    SaveDataManager.saveBool("KEY_PROMPT_FACEBOOK_INVITE", true);
                    TutorialManager.instance.onErrorMessage("RECEIVED 30,000 CP AND 3 DIAMONDS!", 2);
                    CpDisplay.current.AddCpWithAnimation(30000);
                    CpDisplay.current.AddDiamondWithAnimation(3);
                    GA3.LogEvent("Social", "FacebookInviteReward-"+PlatformInfo.currentPlatform, UserInfo.username+"-"+totalFriendInvited, 1);
                } else {
                    Debug.Log("get rewards right here!!!!!!!!!!!!");
                    SaveDataManager.saveBool("KEY_PROMPT_FACEBOOK_INVITE_Repair", true);
                    TutorialManager.instance.onErrorMessage("CAR REPAIRED!", 2);
                    repairPrompt.confirmRepair();
                    // Restores the default, so a later invite that sets no mode pays the normal
                    // reward.
                    isInviteForReward = true;
                    GA3.LogEvent("Social", "FacebookInviteRepair-"+PlatformInfo.currentPlatform, UserInfo.username+"-"+totalFriendInvited, 1);
                }
                // Both the reward and the repair close the invite grid and refresh the free CP
                // nodes, so the saved key dims the invite node.
                inviteGrid.onExit();
                freecpGrid.updateList();
            }

        }
    }

    /// <summary>
    /// Each entry is cast to a dictionary and its fields to strings; a missing key throws
    /// KeyNotFoundException, a non-string value throws InvalidCastException, and an empty input
    /// gives an empty list.
    /// </summary>
    public static List<Dictionary<string, string>> GetFriendList(List<object> friends) {
        List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
        foreach (Dictionary<string, object> dict in friends) {
            Dictionary<string, string> item = new Dictionary<string, string>();
            item["id"] = (string)dict["id"];
            item["first_name"] = (string)dict["first_name"];
            item["last_name"] = (string)dict["last_name"];
            list.Add(item);
        }
        return list;
    }

	public void init(){
		
		// Init without callbacks, for cases where nothing needs to follow initialization.
		FB.Init(null, null, null);
		
	}
	
	public void initThenAskLogin(){
		// askLoginCallback runs once init completes and prompts for login only when the player is
		// not logged in.
		FB.Init(askLoginCallback, null, null);
	}
	
	public void initThenLogin(){
		// Chains straight into the login dialog once init completes.
		FB.Init(initCallback_login, null, null);
	}

    // ask to login
	public void askLoginCallback(){
		if(!FB.IsLoggedIn) {
			Debug.Log("not logged in");
            facebookLoginPrompt.onEnterWithTitleChange("LOGIN TO FACEBOOK?", "Some features of this game is Require Facebook login.");
		}else{
			Debug.Log("already logged in");
		}
	}
}
