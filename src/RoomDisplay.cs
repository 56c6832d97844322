/*
 * While in a Photon room, each physics step fills one display node per player, hides the spare
 * nodes and sums their ready counts. Once at least two players are present and all are ready, the
 * multiplayer load starts.
 */
using UnityEngine;

public class RoomDisplay : MonoBehaviour {

	const string isReadyKey = "isReady";
	
	public SinglePlayerPane carSelect;
	public CourseSelectHelper coursemissionHelper;
	public UILabel label;
	public PlayerDisplayNode[] listDisplayNode;
	
	
	bool flg_calledMultiplayerStart = false;

	
	void FixedUpdate()
	{
		if(PhotonNetwork.inRoom)
		{
			PhotonPlayer[] listPlayer = PhotonNetwork.playerList;
			int readyCount=0;
			for(int i=0;i<listDisplayNode.Length;i++)
			{
				if(i>=listPlayer.Length)
				{
					listDisplayNode[i].gameObject.SetActive(false);
					continue;
				}
				
				listDisplayNode[i].gameObject.SetActive(true);
				listDisplayNode[i].player = listPlayer[i];
				readyCount+= listDisplayNode[i].updateNode();
			
			}
			
			
			
			// Closing the room first keeps new players out; the flag covers a room that was
			// already closed before loading began.
			if(readyCount>=listPlayer.Length && listPlayer.Length>=2)//all players finish buildin
			{
				if(PhotonNetwork.room.open)
				{
					PhotonNetwork.room.open = false;
					carLoadMultiplayer();
				}
				else if(!flg_calledMultiplayerStart)
				{
					carLoadMultiplayer();
				}
			}
		}
	}

	void carLoadMultiplayer()
	{
		flg_calledMultiplayerStart = true;
		carSelect.onSinglePlayerExit();
		coursemissionHelper.onLoadPvpFriend();
	}
	
}
