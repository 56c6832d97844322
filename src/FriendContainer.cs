/*
 * Shows one friend row in a scrollable invite list, with the username and an online or offline
 * badge. Selection is tracked per row and capped through the parent FriendGrid's shared
 * selectCount. toggleSelect raises and lowers that count. init must run first so the grid and the
 * scroll view are wired.
 */
using UnityEngine;

public class FriendContainer : MonoBehaviour {

	public UILabel labelUsername;
	public UISprite bg;
	public bool isSelected;

	public UILabel labelOnline;
	public UISprite spriteOnline;
	public UISprite spriteOffline;

	public UISprite bg_normal;
	public UISprite bg_highlighted;

	public UIDragScrollView dragView;

	public FriendGrid friendGrid;

	public void init(string username, bool isOnline, FriendGrid parent)
	{
		friendGrid = parent;
		isSelected = false;

		labelUsername.text = username;
		updateOnlineStatus(isOnline);

		// Assumes the row sits two levels below the UIScrollView, so dragging a row scrolls the
		// list.
		dragView.scrollView = transform.parent.parent.GetComponent<UIScrollView>();
	}

	public void updateOnlineStatus(bool isOnline)
	{
		if(isOnline)
		{
			labelOnline.text = "ONLINE";
			labelOnline.color = Color.white;
			spriteOnline.gameObject.SetActive(true);
			spriteOffline.gameObject.SetActive(false);			
		}
		else
		{
			labelOnline.text = "OFFLINE";	
			labelOnline.color = Color.grey;
			spriteOnline.gameObject.SetActive(false);
			spriteOffline.gameObject.SetActive(true);
		}
	}

	public void toggleSelect()
	{
		if(isSelected)
		{
			// recover
			isSelected = false;
			friendGrid.selectCount--;
			bg_normal.alpha = 1;
			bg_highlighted.alpha = 0;
		}
		else
		{
			// The cap counts selections across all rows: with selectCount at 4, a fifth tap only
			// shows the error.
			if(friendGrid.selectCount < 4 )
			{
				friendGrid.selectCount++;
				isSelected = true;
				bg_normal.alpha = 0;
				bg_highlighted.alpha = 1;	
			}
			else
			{
				TutorialManager.instance.onErrorMessage("CANNOT SEND INVITE TO MORE THAN 4 PLAYERS.");
			}
		}
		Debug.Log("select count:" + friendGrid.selectCount);
	}

	/// <summary>
	/// Clears the highlight without touching friendGrid.selectCount, unlike toggleSelect.
	/// </summary>
	public void unSelect() {
		isSelected = false;
		bg_normal.alpha = 1;
		bg_highlighted.alpha = 0;
	}

	public void onRemoveBtn()
	{
		Debug.Log("onremove btn");
		friendGrid.removeSelectedName(labelUsername.text);
	}

	public string getUsername()
	{
		return labelUsername.text;
	}
}
