using UnityEngine;

/// <summary>
/// One mail row of the inbox: sender, text, date, and a mark while it is unread.
/// </summary>
public class InboxNode : MonoBehaviour {
	public UILabel label_sender;
	public UILabel label_content;
	public UILabel label_date;
	public GameObject unreadMark;

	public void setInboxNode(string sender, string content, string date, bool isread) {
		label_sender.text = sender;
		label_content.text = content;
		label_date.text = date;
		unreadMark.SetActive(!isread);
	}
}
