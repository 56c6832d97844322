/*
 * Runs the account panel. It shows the login, logout and register buttons according to guest
 * status, checks form input, and posts login and register requests as coroutines. Save-file
 * transfer is then handed to SaveDataManager. Both requests send an MD5 hash of username, password
 * and the key from Queries in the query string, put the password in a form body, and branch on the
 * server's plain-text reply. A confirmed guest login stores the name in tempNewUserName and opens
 * promptReplaceGuest, whose confirmation is expected to reach replaceAndLogin. doNormalLoginRutine
 * is the shared finish that reloads UserInfo, reconnects services and closes every prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class LoginMenu : MonoBehaviour {
	public PopupPrompt promptRegister;
	public PopupPrompt promptLogin;
	public PopupPrompt promptReplaceGuest;
	public GameObject btnLogin;
	public GameObject btnLogOut;
	public GameObject btnRegister;
	public UILabel label_regiDescr;
	public UILabel labelLogin;
	public MultiplayerPan multiplayerPan;
	public RushChat rushChat;
	public GameObject trialBlocker;
	public InboxGrid inboxGrid;
	public UIWidget widgetBtns;
	//NEW COMPONENETS
	public UIButton loginBtn;
	public UIButton regiBtn;
	public UIButton cancelBtn;
	public UIPlayTween title;

	public UILabel label_UserName;
	/// <summary>
	/// Static, so all instances share it; in this class only doNormalLoginRutine sets it, and only
	/// to true.
	/// </summary>
	public static bool isLoggedIn = false;
	public SaveDataManager saveDataM;

	/// <summary>
	/// Carries the confirmed username from PostLogin to replaceAndLogin; replaceAndLogin downloads
	/// using whatever value it holds, so PostLogin must have set it first.
	/// </summary>
	private string tempNewUserName;

	private bool invalid=false;
	
	public GameObject inputWidget;
	public GameObject selectWidget;
	public GameObject labelLoginTitle;
	public GameObject labelRegiTitle;
	
	/// <summary>
	/// Guests see login and register; a registered user sees only logout. doNormalLoginRutine
	/// repeats this after each login.
	/// </summary>
	void Start () {
		if (UserInfo.isGuest ()) {
			btnLogin.SetActive (true);
			btnLogOut.SetActive(false);
			btnRegister.SetActive(true);
		}else{
			btnLogin.SetActive(false);
			btnLogOut.SetActive(true);
			btnRegister.SetActive(false);
		}
		label_UserName.text = "WELCOME " + UserInfo.username;
	}

	//open login panel
	public void onEnter() {
		this.gameObject.SetActive (true);
		this.GetComponent<PlayTweenPlayer> ().onEnter ();
		resetPanel ();
		if (UserInfo.isGuest ()) {
			label_regiDescr.text = "HI"+UserInfo.username+", \nYOUR CURRENT PROGRESS WILL BE TRANSFERRED OVER.";				
			label_regiDescr.color = Color.green;
		}else{
			label_regiDescr.text = "YOUR CURRENT PROGRESS WILL BE BACKUP THEN REPLACED.";
			label_regiDescr.color = Color.yellow;
		}
	}
	//exit login panel
	public void onExit() {
		this.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// The current user's save is backed up under their own name and replaced by newUsername's; the
	/// flag is passed through to SaveDataManager as is.
	/// </summary>
	void loginWithDifferentUser(string newUsername) {
		StartCoroutine(saveDataM.backupThenReplace(UserInfo.username,newUsername,true));
	}

	//load new save file from server, unzip and parse save files.
	public void replaceAndLogin(){
		Debug.Log ("replace guest save");
		// Uses the name saved by PostLogin and downloads that account's save over the guest data,
		// with no backup step, unlike loginWithDifferentUser.
		StartCoroutine(saveDataM.DownloadFile(tempNewUserName,Queries.ES2PHPADDRESS,true));
	}
	
	public void doNormalLoginRutine() {
		// loadUserInfo must run before the lines below, because the Photon name, the inbox check
		// and the welcome label all read UserInfo.username.
		isLoggedIn = true;
		loadUserInfo();
		// Chat reconnects only if its object is already active; an inactive chat is left alone.
		if (rushChat.gameObject.activeSelf) {
			rushChat.Connect();
		}
		PhotonNetwork.playerName = UserInfo.username;

		
		inboxGrid.loadInbox ();
		multiplayerPan.StartCoroutine(inboxGrid.checkForMessage (UserInfo.username));
		if (UserInfo.isGuest ()) {
			btnLogin.SetActive (true);
			btnLogOut.SetActive(false);
			btnRegister.SetActive(true);
		}else{
			btnLogin.SetActive(false);
			btnLogOut.SetActive(true);
			btnRegister.SetActive(false);
		}
		promptLogin.onExit ();
		promptRegister.onExit ();
		promptReplaceGuest.onExit ();
		label_UserName.text = "WELCOME " + UserInfo.username;
		
	}

	public static void loadUserInfo(){
		// If the stored list is null, username and password keep their current values, but userid
		// is overwritten either way.
		List<string> list_usernamePass = SaveDataManager.getUserNamePass ();
		if (list_usernamePass != null) {
			UserInfo.username = list_usernamePass[0];
			UserInfo.password = list_usernamePass[1];
		}
		UserInfo.userid = SaveDataManager.getUserID();
		
		
	}
	
	public void SendLoginRequest(string name , string pass)
	{
		StartCoroutine ( PostLogin(name,pass));
	}
	
	IEnumerator PostRegister(string username,string pass,string email){
		string hash = MD5.Md5Sum(username + pass + Queries.getSecretKey());
		string post_url = Queries.RegisterAddress + "username=" + WWW.EscapeURL(username)+"&email="+WWW.EscapeURL(email)+"&hash="+hash;
		WWW hs_post = new WWW(post_url, Queries.passwordForm(pass));
		yield return hs_post;
		// A successful reply has the form "register success,<id>". Any other shape, including one
		// with extra commas, goes to the failure branch with the raw text. int.Parse throws if the
		// id part is not numeric.
		string[] splittedResult = hs_post.text.Split(',');
		
		if (splittedResult.Length==2 && splittedResult[0].Equals("register success")){
			
			TutorialManager.instance.onErrorMessage("SUCCESSFULLY REGISTERED");
			int id =int.Parse(splittedResult[1]);
			// Only a guest is converted: the old guest name is stored, the new credentials are
			// adopted and saved, the current save is uploaded under the new name, and login
			// finishes. A registered user who registers only sees the success message.
			if (UserInfo.isGuest ()) {
				
				SaveDataManager.saveString ("KEY_GUEST_USER_NAME", UserInfo.username);
				UserInfo.username = username;
				UserInfo.password = pass;
				UserInfo.userid=id;
				SaveDataManager.SaveUserData();
				StartCoroutine(saveDataM.UploadFile(username,Queries.ES2PHPADDRESS));
				doNormalLoginRutine();
			}
		}else{
			TutorialManager.instance.onErrorMessage("FAILED TO REGISTERED, "+hs_post.text);
		}
	}	
	IEnumerator PostLogin(string name , string pass){
		string hash = MD5.Md5Sum(name + pass + Queries.getSecretKey());
		string post_url = Queries.loginAddress + "username=" + WWW.EscapeURL(name)+ "&hash="+hash;
		WWW hs_post = new WWW(post_url, Queries.passwordForm(pass));
		yield return hs_post;
		Debug.Log ("post login");
		// The reply is compared exactly against "true", "false" and "user not found"; anything
		// else is shown as an error with its text.
		if (hs_post.text.Equals ("true")) {
			
			if(UserInfo.isGuest()){
				
				tempNewUserName = name;
				promptReplaceGuest.onEnter();
				
			}else{
				loginWithDifferentUser(name);
				TutorialManager.instance.onErrorMessage("LOGIN INFO CONFIRMED");
			}
		} else if (hs_post.text.Equals("false")) {				
			TutorialManager.instance.onErrorMessage("PASSWORD INCORRECT");
		} else if (hs_post.text.Equals("user not found")) {
			TutorialManager.instance.onErrorMessage("USERNAME NOT FOUND IN DATABASE");
		} else {
			Debug.Log ("error message");
			TutorialManager.instance.onErrorMessage("ERROR, "+hs_post.text);
		}
	}
	
	/// <summary>
	/// Accepts 5 to 20 letters, digits or underscores, not starting or ending with '_' and with no
	/// two in a row. For example, "ab_cd" passes; "_abcd", "ab__cd" and "abcd" (4 chars) fail. Dots
	/// never match the character class, so any dot fails.
	/// </summary>
	public bool IsValidUsername(string strIn)
	{
		// Return true if strIn is in valid username format.
		
		return Regex.IsMatch(strIn, @"^(?=.{5,20}$)(?![_.])(?!.*[_.]{2})[a-zA-Z0-9_]+(?<![_.])$",
		                          RegexOptions.IgnoreCase);
	}
	/// <summary>
	/// Local part is dot-separated atoms of allowed symbols; the domain needs at least one dotted
	/// label, each starting and ending with a letter or digit.
	/// </summary>
	public bool IsValidEmail( string strIn)
	{
		// Return true if strIn is in valid e-mail format.
		return Regex.IsMatch(strIn, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z",
		                          RegexOptions.IgnoreCase);
		
	}


	/* NEW METHODS FOR TAP AND LOAD */

	//reset panel to select mode
	public void resetPanel() {		
		// Returns the panel to the choice screen by hiding the input fields; onEnter calls this
		// each time the panel opens.
		inputWidget.SetActive (false);
		selectWidget.SetActive (true);
	}

	//create a new guest user and start game.
	public void createGuestAccount() {
		// Random.Range with int bounds excludes the maximum, so names run from GUEST_10000 to
		// GUEST_99998. No server request is made; only local credentials are saved.
		UserInfo.username = "GUEST_" + Random.Range(10000,99999);
		UserInfo.password = "guestpass";		
		UserInfo.userid =-1;
		SaveDataManager.saveUserNameAndPassword (UserInfo.username, UserInfo.password);
		doNormalLoginRutine();
	}
	
	public void convertGuestToUser(string username,string password){
		
		
	}

	//NEW FUNCTIONS FROM UI
	public void onRegisterBtn (string username,string password, string email) {
		
		// Checks run in this order and stop at the first failure: empty fields, password under 6
		// characters, a given but malformed email, then username format.
		if (username.Equals(string.Empty) || password.Equals(string.Empty))		
		{
			TutorialManager.instance.onErrorMessage("PLEASE ENTER BOTH USERNAME AND PASSWORD!");
			return;
		}
		if (password.Length < 6 )
		{
			TutorialManager.instance.onErrorMessage("PASSWORD NEEDS TO BE ATLEAST 6 CHARACTERS LONG.");
			return;
		}
		if (!email.Equals(string.Empty) && !IsValidEmail(email)) {
			TutorialManager.instance.onErrorMessage("NOT A VALID EMAIL ADDRESS");
			return;
		}
		if (!IsValidUsername (username)) {
			TutorialManager.instance.onErrorMessage("INVALID USERNAME,\nALLOW 0-9, A-Z, AND '_',\nCANNOT END OR BEING WITH '_',\nAT LEAST 5 CHARACTERS LONG.");			
			return;
		}
		string tempEmail = email;
		//check for empty email
		if (tempEmail.Equals(string.Empty)) {
			tempEmail="no_email";
		}
		StartCoroutine(PostRegister(username,password,tempEmail));
	}

	//NEW FUNCTIONS FROM UI
	public void onLoginBtn (string username, string password) {

		
		if (username.Equals(string.Empty) || password.Equals(string.Empty))		
		{
			TutorialManager.instance.onErrorMessage("PLEASE ENTER BOTH USERNAME AND PASSWORD!");
			return;
		}
		
		// Exact, case-sensitive comparison: "Player1" is rejected when already logged in as
		// "Player1", but "player1" is sent.
		if (UserInfo.username.Equals (username)) {
			TutorialManager.instance.onErrorMessage("ALREADY LOGGED IN TO THIS ACCOUNT!");
			return;
		}
		SendLoginRequest (username, password);
	}
	
	//NEW FUNCTIONS FROM UI
	public void onLogoutBtn () {
		// Guests have no server account to fall back from, so logout is refused; otherwise the
		// save is backed up and reset by SaveDataManager.
		if (UserInfo.isGuest ()) {
			TutorialManager.instance.onErrorMessage("ON GUEST ACCOUNT, CANNOT LOGOUT");
			return;
		}
		StartCoroutine(saveDataM.backupThenReset(UserInfo.username));
		
	}


}
