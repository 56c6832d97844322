/*
 * Fills an NGUI grid with Facebook friends two per row, lets the player check or uncheck them, and
 * sends app requests for the checked ids through fbHelper. Lists longer than 50 are shown 50 at a
 * time. The start of the next page is kept in saved data, so each load shows a different page.
 * Rows are reused from the grid's existing children before new ones are instantiated from
 * friendNode. createRoomForInvite opens a hidden Photon room for the invite flow.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppReqGrid : MonoBehaviour
{
    /// <summary>
    /// Key under which the start index of the next 50-friend page is saved between loads.
    /// </summary>
    private string KEY_LastFacebookIndex = "KEY_LastFacebookIndex";

    public FacebookHelper fbHelper;

    public PopupPrompt friendPicker;
    public UIGrid grid;
    public UIInput inputName;
    public GameObject friendNode;

    public List<string> listName;
    /// <summary>
    /// Static, so it is shared by every instance; loadGrid, removeSelectedName and unSelectAll
    /// reset it to zero.
    /// </summary>
    public static int selectCount;
    private int roomNumber;

    public UIScrollView scrollview;
    public UIScrollBar bar;

    /// <summary>
    /// Set after the first fill and checked only for lists of 50 or fewer, which are then not
    /// rebuilt on later calls.
    /// </summary>
    private bool isListLoaded;


    public void onEnter()
    {
        friendPicker.onEnter();
    }

    public void onExit()
    {
        friendPicker.onExit();
    }

    public void loadGrid(List<Dictionary<string, string>> friendList)
    {
        selectCount = 0;

        if (friendList == null)
        {
            Debug.Log("friendlist is null, can't load!!!");
            return;
        }

        List<Dictionary<string, string>> friendListCopy = new List<Dictionary<string, string>>();

        //if smaller than the limit;
        if (friendList.Count <= 50)
        {
            //if the list is already loaded, keep it as it is.
            if (isListLoaded)
            {
                return;
            }
            else
            {
                friendListCopy = friendList;
            }
        }
        else {
            // Example: with 120 friends and a saved index of 50, newIndex is 100; since 120 is not
            // below 100, indices 50 to 99 are shown and 100 is saved.
            int endIndex = SaveDataManager.loadInt(KEY_LastFacebookIndex);
            int newIndex = endIndex + 50;
            Debug.Log("endindex " + endIndex + ", newindex" + newIndex);

            // On the next call 100 + 50 = 150 exceeds 120, so the last 50 friends are taken in
            // reverse (119 down to 70) and the index goes back to 0, restarting the cycle.
            if (friendList.Count < newIndex)
            {
                for (int i = friendList.Count - 1; i >= friendList.Count - 50; i--)
                {
                    friendListCopy.Add(friendList[i]);
                }
                SaveDataManager.saveInt(KEY_LastFacebookIndex, 0);
            }
            else {
                for (int i = endIndex; i < newIndex; i++)
                {
                    friendListCopy.Add(friendList[i]);
                }
                SaveDataManager.saveInt(KEY_LastFacebookIndex, newIndex);
            }
            
        }
        Debug.Log("friend count " + friendListCopy.Count);
        

        //add it upp
        BetterList<Transform> nodeList = grid.GetChildList();
        // Each row holds two friends: entry i fills the left half with the first name only, and
        // entry i+1 fills the right half with first and last name on two lines. Row i/2 reuses an
        // existing grid child if there is one, else a new row is added; with 5 entries, rows 0 and
        // 1 are full and row 2 gets one friend with empty right-hand strings.
        for (int i = 0; i < friendListCopy.Count; i += 2)
        {
            string id = friendListCopy[i]["id"];
            string name = friendListCopy[i]["first_name"];
            if (i + 1 < friendListCopy.Count)
            {
                string name1 = friendListCopy[i + 1]["first_name"] + "\n" + friendListCopy[i + 1]["last_name"];
                string id1 = friendListCopy[i + 1]["id"];
                if (i / 2 < nodeList.size)
                {
                    nodeList[i / 2].GetComponent<AppReqNode>().setNode(name, id, name1, id1, scrollview);
                }
                else
                {
                    addNewNodeToGrid(name, id, name1, id1);
                }
            }
            else
            {
                if (i / 2 < nodeList.size)
                {
                    nodeList[i / 2].GetComponent<AppReqNode>().setNode(name, id, string.Empty, string.Empty, scrollview);
                }
                else
                {
                    addNewNodeToGrid(name, id, string.Empty, string.Empty);
                }
            }
        }
        isListLoaded = true;

        //update the scrollbar
        scrollview.UpdatePosition();
        bar.value = 0;
    }

    /// <summary>
    /// Creates a row from the friendNode prefab, fills both halves, parents it under the grid, then
    /// sets its local scale back to one.
    /// </summary>
    void addNewNodeToGrid(string _name, string _id, string _name1, string _id1)
    {
        GameObject newNode = Instantiate(friendNode);
        newNode.GetComponent<AppReqNode>().setNode(_name, _id, _name1, _id1, scrollview);
        grid.AddChild(newNode.transform);
        newNode.transform.localScale = Vector3.one;
    }



    /// <summary>
    /// Removes each selected name from listName and destroys every grid child whose FriendContainer
    /// label matches it, then saves the trimmed list and zeroes the shared count.
    /// </summary>
    public void removeSelectedName()
    {
        List<string> selectedList = getSelected();
        foreach (string selectName in selectedList)
        {
            listName.Remove(selectName);
            foreach (Transform node in grid.GetChildList())
            {
                if (node.GetComponent<FriendContainer>().labelUsername.text.Equals(selectName))
                {
                    Destroy(node.gameObject);
                }
            }
        }
        scrollview.UpdatePosition();
        bar.value = 0;

        selectCount = 0;
        SaveDataManager.saveFriendList(listName);
    }

    //do not use it.
    void addNewNameToGrid(string name, bool top)
    {
        GameObject newNode = Instantiate(friendNode);
        newNode.GetComponent<FriendContainer>().labelUsername.text = name;
        grid.AddChild(newNode.transform);
        newNode.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Unchecks both halves of every row and zeroes selectCount; selectAll checks them all but
    /// leaves selectCount as it is.
    /// </summary>
    public void unSelectAll()
    {
        selectCount = 0;
        foreach (Transform node in grid.GetChildList())
        {
            node.GetComponent<AppReqNode>().setAllCheckOrUnchecked(false);
        }
    }
    public void selectAll()
    {
        foreach (Transform node in grid.GetChildList())
        {
            node.GetComponent<AppReqNode>().setAllCheckOrUnchecked(true);
        }
    }
    /// <summary>
    /// Returns the label text of each grid child whose FriendContainer is selected;
    /// removeSelectedName treats these texts as the names to remove.
    /// </summary>
    public List<string> getSelected()
    {
        List<string> selectedNameList = new List<string>();
        foreach (Transform node in grid.GetChildList())
        {
            if (node.GetComponent<FriendContainer>().isSelected)
            {
                selectedNameList.Add(node.GetComponent<FriendContainer>().labelUsername.text);
            }
        }
        return selectedNameList;
    }

    /// <summary>
    /// Switches the panel to car selection, then joins or creates an open four-player room named by
    /// a random integer from 0 to 9999998. The room is not listed in the lobby, so it can be joined
    /// only by that name.
    /// </summary>
    public void createRoomForInvite()
    {
        MultiplayerPan.instance.onEnterCarSelectInvite();
        RoomOptions roomOpt = new RoomOptions() { maxPlayers = 4, isOpen = true, isVisible = false };
        roomNumber = UnityEngine.Random.Range(0, 9999999);
        PhotonNetwork.JoinOrCreateRoom(roomNumber + string.Empty, roomOpt, PhotonNetwork.lobby);
    }

    /// <summary>
    /// Gathers the id of each checked half in every row, skipping halves that were never created.
    /// If none are checked, a prompt is shown instead of sending.
    /// </summary>
    public void onSendBtn()
    {

        List<string> friendList = new List<string>();
        foreach (Transform node in grid.GetChildList())
        {
            AppReqNode anode = node.GetComponent<AppReqNode>();
            if (anode != null)
            {
                if (anode.sub0 != null && anode.sub0.isChecked)
                {
                    friendList.Add(anode.sub0.id);
                }

                if (anode.sub1 != null && anode.sub1.isChecked)
                {
                    friendList.Add(anode.sub1.id);
                }
            }
        }
        if (friendList.Count > 0)
        {
            TutorialManager.instance.onErrorMessage("TRY SENDING INVITE...");
            fbHelper.SendAppRequestToFriends(friendList.ToArray());
        }
        else
        {
            TutorialManager.instance.onErrorMessage("PLEASE SELECT ONE OR MORE FRIEND.");
        }
    }
} // AppReqGrid
