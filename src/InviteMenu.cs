/*
 * Shows the Facebook invite button only when Facebook is reported installed. On request it closes
 * this menu, opens invite car selection, and joins or creates a hidden four-player Photon room.
 */
using UnityEngine;
using System.Collections.Generic;


public class InviteMenu : MonoBehaviour
{

    public UIButton inviteFacebookBtn;
    public UIInput userNameField;
    public GameObject btnFacebookInvite;
    List<string> playerNotFound;
    int roomNumber;
	// Use this for initialization
	void Start () {
        btnFacebookInvite.SetActive(PlatformInfo.isFacebookInstalled);
	}

    public void createRoomForInvite()
    {
        gameObject.GetComponent<PlayTweenPlayer>().onExit();
        MultiplayerPan.instance.onEnterCarSelectInvite();
        // Random.Range on ints excludes the max, giving 0 to 9999998; this number becomes the room
        // name, and isVisible false keeps the room out of lobby listings.
        roomNumber = Random.Range(0, 9999999);
        PhotonNetwork.JoinOrCreateRoom(roomNumber + string.Empty, new RoomOptions() 
        { 
            maxPlayers = 4, 
            isOpen = true, 
            isVisible = false 
        }, PhotonNetwork.lobby);
    }
}
