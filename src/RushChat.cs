/*
 * Connects to an IRC channel on mobile builds and uses it to carry race invitations and inbox
 * notices. The IrcClient is static, so Awake reattaches handlers to an existing client, while
 * Connect replaces it with a new one, logs in and joins the channel. Update processes incoming
 * data each frame, and FixedUpdate sets isReadyToInvite from the join state. Outgoing messages are
 * comma-separated strings posted to the channel, and irc_OnRawMessage parses them by field count:
 * seven fields are an invite or response, two are an inbox notice.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using yIRC;

public class RushChat : MonoBehaviour, IrcClient.IListConsumer<ChannelInfo> {
	
	
	public InboxGrid inboxGrid;
	public UILabel content;
	public UIInput uiinput;
	public UILabel labelName;
	public UILabel labelUserName;
	public GUISkin skin;
	
	public const string INVITE = "inv";
	public const string RESPONSE = "res";
	
	public static string invitationSender=string.Empty;
	public static string roomName = string.Empty;
	public static int lobbyNumber=0;
	
	/// <summary>
	/// Static, so all instances share one connection and it remains after a component is destroyed.
	/// </summary>
	public static IrcClient irc = null;
	
	
	/// <summary>
	/// Pixel widths for the immediate-mode chat window; the user list is the button width plus 4,
	/// that is 144.
	/// </summary>
	private static int USERNAME_BUTTON_WIDTH = 140;
	private static int SEND_BUTTON_WIDTH = USERNAME_BUTTON_WIDTH;
	private static int USER_LIST_WIDTH = USERNAME_BUTTON_WIDTH + 4;
	private static int USER_LIST_SCROLL_WIDTH = 15;
	private static int TEXT_AREA_BORDER = 80;
	
	
	private int activeChannel = 0;
	private bool showSendButton = false;
	private string inputString = string.Empty;
	/// <summary>
	/// Chat history keyed by channel or by private-chat nick; "SERVER" collects non-channel
	/// traffic.
	/// </summary>
	private Dictionary<string, string> channelsText = new Dictionary<string, string>();
	private Dictionary<string, Vector2> channelsScrolls = new Dictionary<string, Vector2>();
	/// <summary>
	/// Nick whose tab should become active on the next window pass, once that tab exists.
	/// </summary>
	private string nextFrameChannel = string.Empty;
	private Vector2 usersScroll = Vector2.zero;
	
	public bool isReadyToInvite=false;
	public UILabel labelState;
	public string testPrint="origin";

	public string serverName = "irc.rizon.net";
	public string userName="user1113";
	public string channel = "#RushHour";
	public int port = 6667;
	
	
	void Awake()
	{
		// On other platforms the whole object is disabled and no connection is attempted.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			gameObject.SetActive(false);
			return;
		}
		
		// Reattaches this instance to a client left by an earlier one and reconnects if it has
		// dropped.
		if(irc!=null)
		{
			irc.RegisterChannelListConsumer(this);
			irc.OnError+=irc_OnError;
			irc.OnRawMessage+=irc_OnRawMessage;
			irc.OnQueryMessage+=irc_OnQueryMessage;
			
			CheckToConnect();
		}
	
	}
	public void Start () {
		userName = UserInfo.username;
		
		// Seeds the history so the SERVER and configured-channel tabs exist before any message
		// arrives.
		channelsText["SERVER"] = string.Empty;
		channelsText[channel] = string.Empty;
	}
	
	void Update()
	{
		labelName.text=userName;
		if(isReadyToInvite)
		{
			labelUserName.text="WELCOME "+userName;
		}
		else{
			labelUserName.text="LOGINING IN AS "+userName+" ...";
		}
		// Incoming data is processed only through this per-frame call, and the event handlers
		// below run from it.
		if (irc != null && irc.IsConnected)
			irc.ListenOnce(false);
	}
	
	void FixedUpdate(){
		
		bool onlineState=false;
	    // Ready only when connected and joined to the configured channel.
	    if(irc!=null && irc.IsConnected && irc.IsJoined(channel))
		{
			onlineState=true;
		}
		isReadyToInvite=onlineState;
	}
	
	/// <summary>
	/// Channel-list callback: each entry is only logged, and Clear and Finished do nothing.
	/// </summary>
	public void Add(ChannelInfo entry) {
        Log(string.Format("Channel entry: {0}", entry.Channel));
    }
	
	public void Clear() {
    }
	
    public void Finished() {
    }
	
	public void CheckToConnect()
	{
		if (irc != null && (!irc.IsConnected)) {
            Connect();
        }
	}
	
	
	
	public void Connect() {
        // Reads the name again so a login change made after Start is used.
        userName = UserInfo.username;;
		Debug.Log("calling connect");
        // A live connection is dropped before a new client replaces the static one.
        if (irc != null && irc.IsConnected)
            irc.Disconnect();

        irc = new IrcClient();
        irc.Encoding = System.Text.Encoding.UTF8;
        irc.SendDelay = 200;
        irc.ActiveChannelSyncing = true;
		
		
		
        irc.OnError += irc_OnError;
        irc.OnRawMessage+=irc_OnRawMessage;
        irc.OnQueryMessage+=irc_OnQueryMessage;
		irc.RegisterChannelListConsumer(this);
        // A failed connect is only logged; execution still reaches Login and Join, whose
        // exceptions are logged as well.
        try {
            irc.Connect(serverName, port);
        }
        catch (ConnectionException ex) {
            Log("Couldn't connect! Reason: " + ex.Message);
        }
		
        try {
            irc.Login(userName, "Player1", 0, userName);
            irc.Join(channel);
        }
        catch (ConnectionException e) {
            Log(e.Message);
        }
        catch (Exception e) {
            Log("Error occurred! Message: " + e.Message);
            Log("Exception: " + e.StackTrace);
        }
    }
	
	void Log(string message)
	{
		Debug.Log(message);
	}
	
	/// <summary>
	/// Builds ",type,to,room,lobby,bet,diamond". On receipt the text is prefixed with "&lt;nick&gt;
	/// ", so the leading comma makes that prefix field 0 and the total seven fields. The lobby
	/// field sent from here is 0.
	/// </summary>
	public void sendInvite(string msgType, string to, string roomName)
	{
		int lobbyNumber=0;
		Debug.Log("send invite called");
		
		string invitationMessage= ","+msgType+","+to+","+roomName+","+lobbyNumber+","+
					RaceInfo.betAmount+","+
					RaceInfo.betDiamond;
		irc.SendMessage(SendType.Message, channel, 	invitationMessage);
	}
	/// <summary>
	/// Posts ",name", which splits into two fields on receipt and makes that user check their
	/// inbox; the online check is only logged.
	/// </summary>
	public void notifyInboxMsg(string toName)
	{
		Debug.Log("player is "+(isUserOnline(toName)?string.Empty:"not")+" online to receive message");
		if(irc!=null&&irc.IsConnected)
			irc.SendMessage(SendType.Message, channel, 	","+toName);
	}
	
	public void onSendBtn()
	{
		// The room name is a random number from 0 to 99998 as text, since integer Random.Range
		// excludes its upper bound.
		sendInvite(INVITE,uiinput.value,(""+UnityEngine.Random.Range(0,99999)));
		
		channelsText[channel]+="\r\n";
		channelsText[channel]+=uiinput.value;
		content.text=channelsText[channel];
	}
	
	public bool isUserOnline(string name)
	{
		if(irc!=null&&irc.IsConnected)
		{
			Debug.Log("check to see if user online");
			return irc.IsJoined(channel, name);
		}
		
		Debug.Log("irc is not online");
		return false;
	}
	
	
	/// <summary>
	/// Only messages with a nick on the configured channel are parsed. For example "&lt;bob&gt;
	/// ,inv,alice,123,0,50,2" splits into seven fields: type "inv", recipient "alice", room "123",
	/// lobby 0, bet 50, diamonds 2.
	/// </summary>
	private void irc_OnRawMessage(object sender, IrcEventArgs e) {
		string fromName=e.Data.Nick;
		string msg=e.Data.Message;
		
        // Non-channel messages, or those without a channel, are filed under SERVER.
        var targetChannel = string.IsNullOrEmpty(e.Data.Channel) || e.Data.Type != ReceiveType.ChannelMessage ? "SERVER" : e.Data.Channel;

        var messageText = string.IsNullOrEmpty(e.Data.Nick) ? "* " + e.Data.Message : string.Format("<{0}> {1}", e.Data.Nick, e.Data.Message);

		if(targetChannel.Equals(channel)&&(!string.IsNullOrEmpty(e.Data.Nick)))
		{
			string[] messages=messageText.Split(',');
			if(messages.Length==7)
			{
				
				string msgType=messages[1];
				string receipient=messages[2];
				string roomName=messages[3];
				string lobby=messages[4];
				int betAmount;
				int betDiamond;
				int parsedLobby;
				// All three numbers must parse, or the message is dropped before any static state
				// changes.
				if(!int.TryParse(messages[5], out betAmount) || !int.TryParse(messages[6], out betDiamond) || !int.TryParse(lobby, out parsedLobby))
				{
					Debug.Log("ignoring malformed message from "+fromName);
					return;
				}
				// Bet terms and the lobby are stored from every valid seven-field message,
				// including ones addressed to others.
				RaceInfo.tempBetAmount=betAmount;
				RaceInfo.tempBetDiamond=betDiamond;
				Debug.Log("lobby number is "+lobby);
				lobbyNumber=parsedLobby;
				Debug.Log(msgType+"/"+INVITE);
				// The invite recipient is compared ignoring case; the response check below is
				// case-sensitive.
				if(msgType.Equals(INVITE)&& string.Compare(receipient,userName,true)==0)
				{
					Debug.Log("receive invite that's for me");
					invitationSender=fromName;
					RushChat.roomName=roomName;
					TutorialManager.instance.onInvitation(fromName);
				}
				else if(msgType.Equals(RESPONSE)&& receipient.Equals(userName))
				{
					Debug.Log("receive response to my invite");
				}
				else{
					Debug.Log("recipian name is "+receipient+", my name is "+userName+" and they are "+(userName.Equals(receipient)?"equal":"not equal"));
				}
			}
			else if(messages.Length==2)
			{
				string inbox=messages[1];
				if(inbox.Equals(userName))
				{
					Debug.Log(testPrint);
					StartCoroutine(inboxGrid.checkForMessage(userName));
				}
				Debug.Log("received "+messages[1]);
			}
		}
	}
	
	/// <summary>
	/// Private messages are kept under the sender's nick; a line break is added only when existing
	/// text is longer than 2 characters, and a saved scroll position is moved to the bottom.
	/// </summary>
	public void irc_OnQueryMessage(object sender, IrcEventArgs e)
    {
        if (!channelsText.ContainsKey(e.Data.Nick))
            channelsText[e.Data.Nick] = string.Empty;
        else if (channelsText[e.Data.Nick].Length > 2)
            channelsText[e.Data.Nick] += "\r\n";
		
		
		
        var messageText = string.Format("<{0}> {1}", e.Data.Nick, e.Data.Message);
		channelsText[e.Data.Nick] += messageText;

		if (channelsScrolls.ContainsKey(e.Data.Nick))
			channelsScrolls[e.Data.Nick] = new Vector2(0, float.MaxValue);
    }
	/// <summary>
	/// Draws the chat window: tabs for SERVER, joined channels and private chats, the active tab's
	/// history, a user list for channel tabs, and an input row. Tab indices follow the list rebuilt
	/// on each call, so a nick picked from the user list takes effect through nextFrameChannel once
	/// its tab exists.
	/// </summary>
	private void DoChatWindow()
	{
		List<string> channels = new List<string>();
		channels.Add("SERVER");
		channels.AddRange(irc.GetChannels());

		foreach (var pair in channelsText) {
			if (pair.Key != "SERVER" && channels.IndexOf(pair.Key) == -1)
				channels.Add(pair.Key);
		}

		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height), skin.box);
		GUILayout.BeginVertical();
		
		if (nextFrameChannel != string.Empty) {
			activeChannel = channels.IndexOf(nextFrameChannel);
			nextFrameChannel = string.Empty;
		}
		
		activeChannel = GUILayout.Toolbar(activeChannel, channels.ToArray());
		GUILayout.BeginHorizontal(skin.window);

		// A y of float.MaxValue scrolls to the bottom for tabs with no saved position.
		Vector2 scroll = new Vector2(0, float.MaxValue);
		if (channelsScrolls.ContainsKey(channels[activeChannel]))
			scroll = channelsScrolls[channels[activeChannel]];
		
		channelsScrolls[channels[activeChannel]] = GUILayout.BeginScrollView(scroll);
		
		string text = channelsText.ContainsKey(channels[activeChannel]) ? channelsText[channels[activeChannel]] : string.Empty;
		GUILayout.TextArea(text, GUILayout.Width(Screen.width - (USER_LIST_WIDTH + TEXT_AREA_BORDER)));
		GUILayout.EndScrollView();
		
		// Index 0 is always SERVER, so the user list and the input row appear only for other tabs.
		if (activeChannel > 0)
		{
			var channel = irc.GetChannel(channels[activeChannel]);
			
			if (channel != null && channel.Users.Values.Count > 0)
			{
				usersScroll = GUILayout.BeginScrollView(usersScroll, GUILayout.Width(USER_LIST_WIDTH + USER_LIST_SCROLL_WIDTH));
				GUILayout.BeginVertical();
				foreach (ChannelUser user in channel.Users.Values)
				{
					if (GUILayout.Button(user.Nick, GUILayout.Width(USERNAME_BUTTON_WIDTH)))
					{
						if (!channelsText.ContainsKey(user.Nick))
						{
							channelsText[user.Nick] = string.Empty;
							nextFrameChannel = user.Nick;
						}

						if (channels.Contains(user.Nick)) // if same frame - the list hasn't been updated
							activeChannel = channels.IndexOf(user.Nick);
					}
				}

				GUILayout.EndVertical();
				GUILayout.EndScrollView();
			}
		}

		GUILayout.EndHorizontal();

		if (activeChannel > 0)
		{
			GUILayout.BeginHorizontal();
			GUI.SetNextControlName("Input");
			inputString = GUILayout.TextField(inputString);

			if (GUI.GetNameOfFocusedControl() == string.Empty)
				GUI.FocusControl("Input");
					
			
			if (showSendButton)
			{
				Event e = Event.current;
				bool submit = false;
				
				// Return or keypad Enter submits, as the button does.
				if (e.keyCode == KeyCode.Return || e.keyCode == KeyCode.KeypadEnter)
					submit = true;
				
				
				if (GUILayout.Button("SEND", GUILayout.Width(SEND_BUTTON_WIDTH)) || submit)
				{
					if (inputString.Length > 0)
					{
						// The typed text is sent as the invite's recipient, with the channel name
						// as the room.
						sendInvite(INVITE,inputString, channel);
						if (!channelsText.ContainsKey(channels[activeChannel]))
							channelsText[channels[activeChannel]] = string.Empty;
						else
							channelsText[channels[activeChannel]] += "\r\n";

						channelsText[channels[activeChannel]] += string.Format("<{0}> {1}", userName, inputString);
						inputString = string.Empty;
					}
				}
			}
			GUILayout.EndHorizontal();
		}
		
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Exit"))
		{
			if (Application.isEditor)
			{
				StartCoroutine(StopIRC());
			}
			else
			{
				Application.Quit();
			}
		}
		
		if (GUILayout.Button("List"))
		{
			irc.GetChannelList(string.Empty);
		}

		
		
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
	}
	
	private void irc_OnError(object sender, ErrorEventArgs e)
    {
        Debug.LogError(e.ErrorMessage);
    }

	

#region IRC shutdown
    void OnApplicationQuit()
    {
        StartCoroutine(StopIRC());
    }

    /// <summary>
    /// Sends QUIT, waits one second of scaled time, then disconnects and ignores any error.
    /// </summary>
    IEnumerator StopIRC()
    {
        if (irc != null && irc.IsConnected)
        {
            irc.Quit("Application close");
            yield return new WaitForSeconds(1);
            try
            {
                irc.Disconnect();
            }
            catch (Exception)
            {
            }
        }
        else
            yield break;
    }
#endregion
	
	
	/// <summary>
	/// Removes this instance's handlers from the shared client; they stay attached until this runs.
	/// </summary>
	public void removeReferences()
	{
		if(irc!=null)
		{
			irc.UnregisterChannelListConsumer(this);
			irc.OnError-=irc_OnError;
			irc.OnRawMessage-=irc_OnRawMessage;
			irc.OnQueryMessage-=irc_OnQueryMessage;
		
		}
	}



}
