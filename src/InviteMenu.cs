using UnityEngine;
using System.Collections.Generic;


public class InviteMenu : MonoBehaviour
{

    public UIButton inviteFacebookBtn;
    public UIInput userNameField;
    public GameObject btnFacebookInvite;
    List<string> playerNotFound;
    int roomNumber = 123;
	// Use this for initialization
	void Start () {
        btnFacebookInvite.SetActive(PlatformInfo.isFacebookInstalled);
	}

    public void createRoomForInvite()
    {
        gameObject.GetComponent<PlayTweenPlayer>().onExit();
        MultiplayerPan.instance.onEnterCarSelectInvite();
        PhotonNetwork.JoinOrCreateRoom(roomNumber + string.Empty, new RoomOptions() 
        { 
            maxPlayers = 4, 
            isOpen = true, 
            isVisible = false 
        }, PhotonNetwork.lobby);
    }
}
