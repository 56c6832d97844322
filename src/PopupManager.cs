/*
 * Decides which social or rating prompt to show and when. Start builds a platform-dependent list
 * of prompt codes. runPrompts then shows one prompt every third call, walking the list with a
 * static cursor so the rotation carries across scenes. Each check method shows its popup only
 * while its saved done flag is unset and its saved show count is under a cap. A coroutine checks
 * the server clock for the daily login reward on the first start in a process; on later starts it
 * offers the play-on-mobile popup on the listed browser platforms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupManager : MonoBehaviour {
	const int PROMPT_FACEBOOKSHARE = 0;
	const int PROMPT_TWITTER = 1;
	const int PROMPT_GOOGLE = 2;
	const int PROMPT_RATING = 3;
	const int PROMPT_FACEBOOKINVITE = 4;
	const int PROMPT_PLAYMOBILE = 5;

	List<int> listPrompt;

	public PopupPrompt popupTwitter;
	public PopupPrompt popupFacebook;
	public PopupPrompt popupGoogle;
	public PopupPrompt popupRating;
	public PopupPrompt ingameReminder;
	public PopupPrompt popupPlayOnMobile;

	/// <summary>
	/// This counter is static, so it counts across scene loads. It starts at -1, so the first call
	/// makes it 0 and the first prompt comes on the fourth call.
	/// </summary>
	public static int gameCount = -1;

	void Start () {
		StartCoroutine(runStartingPrompt("http://game-server.example/rushhour/epochTime.php"));
		
		listPrompt = new List<int>();
		if (Application.platform == RuntimePlatform.Android){
			if (PlatformInfo.isFacebookInstalled)
			{
				listPrompt.Add(PROMPT_FACEBOOKSHARE);
				listPrompt.Add(PROMPT_FACEBOOKINVITE);
			}
			listPrompt.Add(PROMPT_RATING);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (PlatformInfo.isFacebookInstalled)
			{
				listPrompt.Add(PROMPT_FACEBOOKSHARE);
                listPrompt.Add(PROMPT_FACEBOOKINVITE);
			}
		}else if (PlatformInfo.currentPlatform == PlatformInfo.Platform.canvas){
			listPrompt.Add(PROMPT_FACEBOOKSHARE);
            listPrompt.Add(PROMPT_FACEBOOKINVITE);
		}
		
		runPrompts();
		
		checkAndPromptIngameReminder();
    }
	
	public void runPrompts(){
		Debug.Log ("run prompt");
		gameCount++;
		if (gameCount>=3){
			gameCount = 0;
			Debug.Log ("prompting");
			if (listPrompt.Count == 0)
				return;
			// The static cursor may exceed a freshly built list, so it is wrapped before use.
			if (prmptCursor>=listPrompt.Count)
				prmptCursor=0;
			switch(listPrompt[prmptCursor])
			{
			case PROMPT_FACEBOOKSHARE:
				checkAndPromptFacebookShare();
				break;
			case PROMPT_FACEBOOKINVITE:
				checkAndPromptFacebookInvite();
			    break;
			case PROMPT_TWITTER:
				checkAndPromptTwitter();
				break;
			case PROMPT_GOOGLE:
				checkAndPromptGoogle();
				break;
			case PROMPT_RATING:
				checkAndPromptRating();
				break;
				
			case PROMPT_PLAYMOBILE:
				checkAndPromptPlayOnMobile();
				break;
			}
			// Example: with share, invite, rating and cursor 2, rating is tried and the cursor
			// then wraps to 0. The cursor advances even when the check shows nothing.
			prmptCursor++;
			if (prmptCursor>=listPrompt.Count)
				prmptCursor = 0;
		}
	}
	
    public static int prmptCursor;
	bool checkAndPromptRating(){
        Debug.Log("rompt rating");
        // The rating popup is shown at most twice in total, tracked by a saved count. The saved
        // flag, set by the rating button, stops it at once.
        if (!SaveDataManager.loadBool(SaveDataManager.KEY_PROMPT_RATING)){
			int loadedCount = SaveDataManager.loadInt(SaveDataManager.KEY_PROMPT_RATING_COUNT);
			if (loadedCount<2){
                Debug.Log("onenter rating");
                loadedCount++;
				SaveDataManager.saveInt(SaveDataManager.KEY_PROMPT_RATING_COUNT,loadedCount);
				popupRating.onEnter();
				return true;
			}else{
				return false;
			}
		}else{
			return false;
		}
	}
	
	public FacebookHelper fbHelper;
	bool checkAndPromptFacebookShare(){
		if (!SaveDataManager.loadBool(SaveDataManager.KEY_PROMPT_FACEBOOK_SHARE)){
			int loadedCount = SaveDataManager.loadInt(SaveDataManager.KEY_PROMPT_FACEBOOK_SHARE_COUNT);
			// This uses the same pattern with a cap of three, and the invite, play-on-mobile,
			// twitter and Google checks below repeat it.
			if (loadedCount<3){
				loadedCount++;
				SaveDataManager.saveInt(SaveDataManager.KEY_PROMPT_FACEBOOK_SHARE_COUNT,loadedCount);
				popupFacebook.onEnter();
				return true;
			}else{
				return false;
			}
		}else{
			return false;
		}
	}

    bool checkAndPromptFacebookInvite()
    {
        if (!SaveDataManager.loadBool(SaveDataManager.KEY_PROMPT_FACEBOOK_INVITE))
        {
            int loadedCount = SaveDataManager.loadInt(SaveDataManager.KEY_PROMPT_FACEBOOK_INVITE_COUNT);
            if (loadedCount < 3)
            {
                loadedCount++;
                SaveDataManager.saveInt(SaveDataManager.KEY_PROMPT_FACEBOOK_INVITE_COUNT, loadedCount);
                fbHelper.onInviteForReward();
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

	bool checkAndPromptPlayOnMobile(){
        Debug.Log("pop promp on mobile");
        if (!SaveDataManager.loadBool(SaveDataManager.KEY_PROMPT_PLAYMOBILE))
        {
			int loadedCount = SaveDataManager.loadInt(SaveDataManager.KEY_PROMPT_PLAYMOBILE_COUNT);
            Debug.Log("is false "+loadedCount);
            if (loadedCount < 3)
            {
				loadedCount++;
				SaveDataManager.saveInt(SaveDataManager.KEY_PROMPT_PLAYMOBILE_COUNT,loadedCount);
				popupPlayOnMobile.onEnter();
				return true;
			}else{
				return false;
			}
		}else{
			return false;
		}
	}
	
	bool checkAndPromptTwitter(){
        Debug.Log("prompt twitter");
		if (!SaveDataManager.loadBool(SaveDataManager.KEY_PROMPT_TWITTER)){
			int loadedCount = SaveDataManager.loadInt(SaveDataManager.KEY_PROMPT_TWITTER_COUNT);
			if (loadedCount<3){
				loadedCount++;
				SaveDataManager.saveInt(SaveDataManager.KEY_PROMPT_TWITTER_COUNT,loadedCount);
                Debug.Log("onenter twitter");
                popupTwitter.onEnter();
                return true;
			}else{
				return false;
			}
		}else{
			return false;
		}
	}
	
	bool checkAndPromptGoogle(){
		if (!SaveDataManager.loadBool(SaveDataManager.KEY_PROMPT_GOOGLE)){
			int loadedCount = SaveDataManager.loadInt(SaveDataManager.KEY_PROMPT_GOOGLE_COUNT);
			if (loadedCount<3){
				loadedCount++;
				SaveDataManager.saveInt(SaveDataManager.KEY_PROMPT_GOOGLE_COUNT,loadedCount);
				popupGoogle.onEnter();
				return true;
			}else{
				return false;
			}
		}else{
			return false;
		}
	}
	
	void checkAndPromptIngameReminder(){
		// After two or more failures the reminder shows and the fail count resets. From the fourth
		// time on, the saved count exceeds 2 and the fail count is set to -200, far below the
		// threshold.
		if (StageMaster.FailCount>=2){
				int loadedCount = SaveDataManager.loadInt(SaveDataManager.Key_ingameReminder);
			if (loadedCount>2){//three times
				//stop prompt
				StageMaster.FailCount = -200;
				}else{
					StageMaster.FailCount = 0;
					ingameReminder.onEnter();
					SaveDataManager.saveInt(SaveDataManager.Key_ingameReminder,loadedCount+1);
				}
			}
	}

	//none prompt related stuff
	public DailyLoginPrompt dailyLoginPrompt;

	public static bool isDailyRewardPopped = false;

	public static bool isPlayOnMobilePopped = false;

	public PopupPrompt promptPlayonMobile;

    string KeyDateLOGIN = "KEY_DATEFOR_DAILYREWARD";//epoch seconds

	public void checkTimeEopch(){
		System.TimeSpan timeElapse = DateTime.UtcNow - new System.DateTime(1970, 1, 1);
		
		int time = (int)timeElapse.TotalSeconds;
	}

	IEnumerator runStartingPrompt(string url){
		// The static flag makes the daily check run only on the first Start in a process.
		if (!isDailyRewardPopped){
			isDailyRewardPopped=true;
			
			WWW www = new WWW(url);
			yield return www;
			
			if(string.IsNullOrEmpty(www.error)) {
				string serverTimestr = www.text;
				int serverTime;
				if (int.TryParse(serverTimestr,out serverTime)){
					int timeSinceEpoch = RushUtil.getTimeSinceEpoch ();
					int timeDelta = Mathf.Abs(timeSinceEpoch - serverTime);
					
					// The reward logic runs only when the device clock is within 30 seconds of the
					// server time. Otherwise, or on a network or parse failure, nothing happens.
					if (timeDelta < 30) {
						int currentday = DateTime.Now.DayOfYear;
						int savedDayInSeconds = SaveDataManager.loadInt(KeyDateLOGIN);
						
						// This is seconds since local midnight; for example, 10:30:00 gives 37800.
						int tickSinceDayStarted = DateTime.Now.Hour*60*60 + DateTime.Now.Minute*60 + DateTime.Now.Second;
						
						// The saved value is the start of the day of the last reward. More than
						// two days since it gives setup(true), more than one day gives
						// setup(false), and less gives nothing. Example: saved at the start of day
						// D, a login at 01:00 on D+1 is 90000 seconds later and gives
						// setup(false).
						if (timeSinceEpoch - savedDayInSeconds > 86400 *2){
							// Saving the start of today rather than now lets the next reward come
							// on the next calendar day, not a full 24 hours after this login.
							SaveDataManager.saveInt(KeyDateLOGIN,timeSinceEpoch - tickSinceDayStarted);
							dailyLoginPrompt.setup(true);
						}else if (timeSinceEpoch - savedDayInSeconds > 86400 *1){
							SaveDataManager.saveInt(KeyDateLOGIN,timeSinceEpoch - tickSinceDayStarted);
							dailyLoginPrompt.setup(false);
						}
					}
				}
			}
			
		}else{
			if ( promptPlayonMobile!=null){
				if (!isPlayOnMobilePopped){
					
					if (!SaveDataManager.loadBool(SaveDataManager.KEY_PROMPT_PLAYMOBILE)){
						// The play-on-mobile popup appears once per process, two seconds after
						// start, while its saved flag is unset.
						if ((PlatformInfo.currentPlatform == PlatformInfo.Platform.canvas)
						    ||(PlatformInfo.currentPlatform == PlatformInfo.Platform.kongregate)
						    ||(PlatformInfo.currentPlatform == PlatformInfo.Platform.Amorgame)){
							isPlayOnMobilePopped = true;
							yield return new WaitForSeconds(2);
							promptPlayonMobile.onEnter();
						}
					}
				}
			}
		}
	}

}
