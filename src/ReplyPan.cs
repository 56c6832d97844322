/*
 * Message composer panel reached through the static instance and hidden on Awake. onEnter resets
 * the panel and fades it in for a recipient, and onFeeback reuses it for feedback to "SYSTEM" with
 * the To field hidden. Sending checks both fields, then a coroutine sends a GET with the escaped
 * recipient, message, sender and an MD5 hash of recipient plus secret key. It treats the reply
 * text "sent" as success.
 */
using UnityEngine;
using System.Collections;

public class ReplyPan : MonoBehaviour
{
	private const string sendAddress = "http://www.chatserver.example//rushhour/sendMsg.php?";

	public RushChat rushChat;

	private bool isSendingFeeback = false;
	
	public UIInput inputContent;
	public UIInput inputTo;
	public UILabel labelReplayBtn;
	
	private string receiver;	//if no one know, null. Otherwise, the receiver name
	
	public static ReplyPan instance;
	
	
	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}
	
	public void onEnter(string _receiver, string replyBtnText)
	{
		gameObject.SetActive(true);
		GetComponent<UIPanel>().alpha = 0;
		TweenAlpha tween = GetComponent<TweenAlpha>();
		tween.ResetToBeginning();
		tween.PlayForward();
		
		receiver = _receiver;

		inputTo.value = receiver;
		inputContent.value = string.Empty;

		labelReplayBtn.text = replyBtnText;
		
		inputTo.transform.parent.gameObject.SetActive(true);

		isSendingFeeback = false;
	}

	public void onFeeback()
	{
		// onEnter clears isSendingFeeback and shows the To row again, so the flag and the hiding
		// must come after it.
		onEnter("SYSTEM", "SEND");

		inputTo.transform.parent.gameObject.SetActive(false);

		isSendingFeeback = true;
	}
	
	public void onExit()
	{
		gameObject.SetActive(false);
	}
	
	public void onSendMessageBtn()
	{
		if(inputContent.value.Equals(string.Empty))
		{
			TutorialManager.instance.onErrorMessage("PLEASE INPUT THE TEXT YOU WANT TO SEND.");
			return;
		}
		// In feedback mode the hidden field still holds "SYSTEM", so this check passes.
		if(inputTo.value.Equals(string.Empty))
		{
			TutorialManager.instance.onErrorMessage("PLEASE INPUT THE TO FIELD.");
			return;
		}
		
		StartCoroutine(composeMsg(inputTo.value, inputContent.value, UserInfo.username));
	}
	
	IEnumerator composeMsg(string to, string content, string sender)
	{
		string escapsedUsername = WWW.EscapeURL(to);
		string hash = MD5.Md5Sum (escapsedUsername + Queries.getSecretKey());
		// Feedback to SYSTEM appends the first mission variable to the sender when that list
		// exists.
		if (to.Equals ("SYSTEM")) {
			if(MissionGrid.list_missionVar != null)
				sender = sender + ", " + MissionGrid.list_missionVar[0];			
		}
		string post_url =  sendAddress + "username=" + escapsedUsername + "&msg=" + WWW.EscapeURL(content) + "&hash=" + hash + "&sender=" + WWW.EscapeURL(sender);
		
		WWW hs_post = new WWW(post_url);
		yield return hs_post; // Wait until the download is done
		
		// Any other reply text, even an empty one, is shown as the reason for failure.
		if (hs_post.text.Equals ("sent")) {
			if(isSendingFeeback)
			{
				TutorialManager.instance.onErrorMessage("SUCCESSFULLY SENT, THANK YOU FOR YOUR FEEBACK!");
			}
			else
			{
				TutorialManager.instance.onErrorMessage("SUCCESSFULLY SENT");
			}

			if(rushChat != null)
			{
				rushChat.notifyInboxMsg (to);
			}
			onExit ();
		} else {
			TutorialManager.instance.onErrorMessage("FAILED TO SENT MSG, " + hs_post.text);
			Debug.Log ("failed to register account");
		}
	}
}
