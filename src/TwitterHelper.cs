/*
 * Posts a tweet after a PIN-based Twitter sign-in and pays a reward for it. onGetPinBtn requests a
 * request token; its callback stores it, opens the authorization page and shows the PIN pane.
 * onTweenBtn exchanges that token and the entered PIN for an access token, and that callback saves
 * the credentials to PlayerPrefs and posts the text from inputText. A successful post adds 30000
 * CP, saves a prompt flag, closes both panes and refreshes the free-CP grid, and failures are
 * reported through TutorialManager's error popup.
 */
using UnityEngine;

public class TwitterHelper : MonoBehaviour 
{
	private const string PLAYER_PREFS_TWITTER_USER_ID = "TwitterUserID" ;
	private const string PLAYER_PREFS_TWITTER_USER_SCREEN_NAME = "TwitterUserScreenName" ;
	private const string PLAYER_PREFS_TWITTER_USER_TOKEN = "TwitterUserToken" ;
	private const string PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET = "TwitterUserTokenSecret" ;

	public UIInput inputPin;
	public UIInput inputText;
	public BasicPane twitterPane;
	public PopupPrompt twitterPopup;
	public FreeCpGrid freecpGrid;

	Twitter.RequestTokenResponse m_RequestTokenResponse ;
	Twitter.AccessTokenResponse m_AccessTokenResponse ;

	string m_PIN = "Please enter your PIN here." ;
	string m_Tweet = "Please enter your tweet here." ;

	public string CONSUMER_KEY ;
	public string CONSUMER_SECRET ;

	void Start()
	{
		LoadTwitterUserInfo() ;
	}

	public void onGetPinBtn(){
		StartCoroutine(Twitter.API.GetRequestToken(CONSUMER_KEY, CONSUMER_SECRET, new Twitter.RequestTokenCallback(this.OnRequestTokenCallback)));
	}

	/// <summary>
	/// Needs m_RequestTokenResponse from a successful onGetPinBtn round trip; an empty PIN only
	/// shows an error.
	/// </summary>
	public void onTweenBtn(){
		if (inputPin.value.Equals(string.Empty)) {
			TutorialManager.instance.onErrorMessage("Please enter your Pin");
		} else {
			StartCoroutine (Twitter.API.GetAccessToken (CONSUMER_KEY, CONSUMER_SECRET, m_RequestTokenResponse.Token, inputPin.value, new Twitter.AccessTokenCallback (OnAccessTokenCallback)));
		}
	}

	/// <summary>
	/// PlayerPrefs.GetString returns an empty string for a missing key, so on a first run the
	/// fields stay empty and nothing is logged.
	/// </summary>
	private void LoadTwitterUserInfo()
	{
		m_AccessTokenResponse = new Twitter.AccessTokenResponse();

		m_AccessTokenResponse.UserId = PlayerPrefs.GetString( PLAYER_PREFS_TWITTER_USER_ID ) ;
		m_AccessTokenResponse.ScreenName = PlayerPrefs.GetString( PLAYER_PREFS_TWITTER_USER_SCREEN_NAME ) ;
		m_AccessTokenResponse.Token = PlayerPrefs.GetString( PLAYER_PREFS_TWITTER_USER_TOKEN ) ;
		m_AccessTokenResponse.TokenSecret = PlayerPrefs.GetString( PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET ) ;

		if ( !string.IsNullOrEmpty( m_AccessTokenResponse.Token ) &&
		    !string.IsNullOrEmpty( m_AccessTokenResponse.ScreenName ) &&
		    !string.IsNullOrEmpty( m_AccessTokenResponse.Token ) &&
		    !string.IsNullOrEmpty( m_AccessTokenResponse.TokenSecret ) )
		{
			string log = "LoadTwitterUserInfo - succeeded" ;
			log += "\n    UserId : " + m_AccessTokenResponse.UserId ;
			log += "\n    ScreenName : " + m_AccessTokenResponse.ScreenName ;
			MonoBehaviour.print( log ) ;
		}
	}

	private void OnRequestTokenCallback( bool success, Twitter.RequestTokenResponse response )
	{
		if ( success )
		{
			string log = "OnRequestTokenCallback - succeeded" ;
			MonoBehaviour.print( log ) ;

			m_RequestTokenResponse = response ;
			
			Twitter.API.OpenAuthorizationPage( response.Token ) ;
			twitterPane.onEnter ();
		}
		else
		{
			MonoBehaviour.print( "OnRequestTokenCallback - failed." ) ;
			TutorialManager.instance.onErrorMessage("OnRequestTokenCallback, please try again later.");
		}
	}

	private void OnAccessTokenCallback( bool success, Twitter.AccessTokenResponse response )
	{
		if ( success )
		{
			string log = "OnAccessTokenCallback - succeeded" ;
			log += "\n    UserId : " + response.UserId ;
			log += "\n    ScreenName : " + response.ScreenName ;
			MonoBehaviour.print( log ) ;

			m_AccessTokenResponse = response ;

			PlayerPrefs.SetString( PLAYER_PREFS_TWITTER_USER_ID, response.UserId ) ;
			PlayerPrefs.SetString( PLAYER_PREFS_TWITTER_USER_SCREEN_NAME, response.ScreenName ) ;
			PlayerPrefs.SetString( PLAYER_PREFS_TWITTER_USER_TOKEN, response.Token ) ;
			PlayerPrefs.SetString( PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET, response.TokenSecret ) ;

			// The post uses the access token just received, not the one loaded at Start.
			StartCoroutine( Twitter.API.PostTweet( inputText.value, CONSUMER_KEY, CONSUMER_SECRET, m_AccessTokenResponse, new Twitter.PostTweetCallback( this.OnPostTweet ) ) ) ;
		}
		else
		{
			TutorialManager.instance.onErrorMessage("Failed to initiate twitter, please try again later!");
			MonoBehaviour.print( "OnAccessTokenCallback - failed." ) ;
		}
	}

	/// <summary>
	/// The reward and the prompt flag apply only on success. On failure only the PIN pane closes,
	/// and the popup stays open for another attempt.
	/// </summary>
	private void OnPostTweet( bool success )
	{
		if ( success )
		{
			TutorialManager.instance.onErrorMessage("Tweet successfully.  Reward earned!");
			CpDisplay.current.AddCpWithAnimation(30000);
			SaveDataManager.saveBool("KEY_PROMPT_TWITTER", true);
			twitterPane.onExit ();
			twitterPopup.onExit();
			freecpGrid.updateList();
		}
		else
		{
			TutorialManager.instance.onErrorMessage("OnPostTweet Failed.  Please try again later.");
			twitterPane.onExit ();
		}
	}
	
}
