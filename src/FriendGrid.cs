/*
 * Manages a locally saved list of player names, shown as selectable FriendContainer nodes with
 * online status from rushChat, and sends room invites to the selected players. onEnter opens the
 * pane and builds the grid from saved data once; later entries only clear the selection. Adding or
 * removing a name updates the in-memory list, the save data and the grid together. sendMessage
 * invites the online selected players to a random room number and creates that hidden room, then
 * opens the single-player pane, only when all of them are online.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FriendGrid : MonoBehaviour
{

    public BasicPane basicPane;
	public RushChat rushChat;
    public UIGrid grid;
    public UIInput inputName;

    public GameObject friendNode;

    private List<string> listName;

    public int selectCount = 0;

    private int roomNumber;

    public UIScrollView scrollview;
    public UIScrollBar bar;
    private bool isLoaded = false;
    
	public SinglePlayerPane singlePlayerpanInvite;

    /// <summary>
    /// Seconds until the next status refresh; every 4 seconds each node's online state is updated
    /// from rushChat.
    /// </summary>
    private float cooldown = 4;
    void FixedUpdate()
    {
        cooldown -= Time.deltaTime;
        if (cooldown < 0)
        {
            cooldown = 4;
            BetterList<Transform> list = grid.GetChildList();
            foreach(Transform t in list)
            {
                FriendContainer container = t.GetComponent<FriendContainer>();
				// Requires every grid child to carry a FriendContainer and rushChat to be
				// assigned.
				container.updateOnlineStatus(rushChat.isUserOnline(container.getUsername()));
            }
        }
    }

    public void onEnter()
    {
        basicPane.onEnter();
        loadGrid();
    }

    public void onExit()
    {
        basicPane.onExit();
    }

    private void loadGrid()
    {
		Debug.Log("load grid");
		// isLoaded prevents duplicate nodes on re-entry: the first call builds nodes from the save
		// data, turning a null load into an empty list, and later calls only deselect.
		if(!isLoaded){
			isLoaded = true;
			Debug.Log("list name is null");
			listName = SaveDataManager.loadFriendList();
			if (listName == null)
			{
				listName = new List<string>();
			}else{
				Debug.Log(listName.Count + " names");
			}
			
			foreach (string name in listName)
			{
				addNewNameToGrid(name, true);
			}   
			selectCount = 0;
			grid.Reposition();
			scrollview.UpdatePosition();
			bar.value = 0;
		}else{
			selectCount = 0;
			foreach (Transform t in grid.GetChildList())
			{
				bar.value = 0;
				t.GetComponent<FriendContainer>().unSelect();
			}
		}
        
    }

    private void addNewNameToGrid(string username, bool top)
    {
		bool isOnline = false;
		// Without rushChat the new node starts as offline.
		if(rushChat != null){
			isOnline = rushChat.isUserOnline(username);
		}
		
		 GameObject holder = GameObject.Instantiate(friendNode);
		 grid.AddChild(holder.transform);
		
		holder.GetComponent<FriendContainer>().init(username, isOnline, this);
		holder.transform.localScale = Vector3.one;

    }
    
    public void addNameToList()
    {
        // listName is set only by loadGrid, so onEnter must have run first. Empty input is
        // ignored, and an exact, case-sensitive match with an existing name shows an error and
        // adds nothing.
        if (!inputName.value.Equals(String.Empty))
        {
            foreach (string s in listName)
            {
                if (s.Equals(inputName.value))
                {
                    TutorialManager.instance.onErrorMessage("NAME ALREADY EXIST IN THE LIST");
                    return;
                }
            }
            listName.Add(inputName.value);
            SaveDataManager.saveFriendList(listName);
            addNewNameToGrid(inputName.value, true);
            scrollview.UpdatePosition();
        }
    }

    public void removeSelectedName(string username)
    {
        // The name is removed from the list and its grid node is destroyed, then the selection is
        // recounted and the list is saved.
        listName.Remove(username);

        BetterList<Transform> list = grid.GetChildList();
        for (int i = 0; i < list.size; i++)
        {
            if (list[i].GetComponent<FriendContainer>().getUsername().Equals(username))
            {
                grid.RemoveChild(i);
                GameObject.Destroy(list[i].gameObject);
                list.RemoveAt(i);
            }
        }

        grid.repositionNow = true;
        scrollview.UpdatePosition();
        bar.value = 0;
        selectCount = getSelected().Count;

        SaveDataManager.saveFriendList(listName);
    }

    public void sendMessage()
    {
        List<string> selected = getSelected();
        if (selected.Count == 0)
        {
            TutorialManager.instance.onErrorMessage("NO PLAYER NAME SELECTED");
            return;
        }
        // Random room name from 0 to 9999998, because the int Range excludes its maximum; it is
        // sent with each invite and later used as the room name by createRoomForInvite.
        roomNumber = UnityEngine.Random.Range(0, 9999999);
        List<string> notOnlineList = new List<string>();

			// Invites go out only when rushChat exists and reports that it is ready; otherwise an
			// error shows and nothing is sent.
			if(rushChat != null && rushChat.isReadyToInvite){
        foreach (string username in selected)
        {
				bool isOnline = rushChat.isUserOnline(username);
            	if (isOnline)
            	{
                	rushChat.sendInvite("inv", username, roomNumber.ToString() + String.Empty);
            	}
            	else
            	{
                	notOnlineList.Add(username);
            	}
        }
            
            	// Online players have already been invited even when some selected players are
            	// offline, but the room is created only when every selected player is online.
            	if (notOnlineList.Count > 0)
            	{
                	TutorialManager.instance.showUserNotFound(notOnlineList);
            	}
            	else
            	{
                	createRoomForInvite();
            	}
			}else{
				TutorialManager.instance.onErrorMessage("INVITE FUNCTION IS NOT ONLINE AT THE MOMENT, PLEASE TRY AGAIN LATER");
			}
        
    }

    public void unSelectAll()
    {
        selectCount = 0;
        foreach (Transform t in grid.GetChildList())
        {
            t.GetComponent<FriendContainer>().unSelect();
        }
    }

    public List<string> getSelected()
    {
        List<string> list = new List<string>();
        foreach (Transform t in grid.GetChildList())
        {
            if (t.GetComponent<FriendContainer>().isSelected == true)
            {
                list.Add(t.GetComponent<FriendContainer>().getUsername());
            }
        }

        return list;
    }

	public void createRoomForInvite(){
		basicPane.onExit();
		singlePlayerpanInvite.gameObject.SetActive(true);
		singlePlayerpanInvite.onSinglePlayerEnter();
		
		// A hidden, open room for up to 5 players, so only players who know the number can join;
		// JoinOrCreateRoom joins the room if it already exists.
		RoomOptions roomOptions = new RoomOptions() { maxPlayers = 5, isOpen = true, isVisible = false};
		PhotonNetwork.JoinOrCreateRoom(roomNumber+ String.Empty, roomOptions, PhotonNetwork.lobby);
	}
}
