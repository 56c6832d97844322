/*
 * Renders one networked player's lobby row: the name plus READY or WAITING from its isReady custom
 * property, and a kick button shown only to the master client on other players' rows.
 */
using UnityEngine;

public class PlayerDisplayNode : MonoBehaviour {

	const string isReadyKey = "isReady";
	public PhotonPlayer player;
	public UILabel nameLabel;
	public GameObject kickBtn;

	// Use this for initialization
	public PlayerDisplayNode () {
	}
	/// <summary>
	/// Returns 1 only when isReady exists and is true, otherwise 0.
	/// </summary>
	public int updateNode(){

		kickBtn.SetActive (PhotonNetwork.isMasterClient);
		if (PhotonNetwork.player == player) {
			kickBtn.SetActive(false);
		}
		if(player.customProperties.ContainsKey(isReadyKey)){
			bool isReady = (bool)player.customProperties [isReadyKey];
			if (isReady) {
				nameLabel.text = player.name + " - READY";
				return 1;
			} else {
				nameLabel.text = player.name + " - WAITING";
				return 0;
			}
		}else{
			nameLabel.text = player.name + " - WAITING";
			return 0;
		}
	}
	public void onKickBtn(){
		if (PhotonNetwork.isMasterClient) {
						PhotonNetwork.CloseConnection (player);
				} else {
						Debug.Log ("tries to kick player when you're not master client");
				}
	}
}
