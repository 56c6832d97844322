/*
 * Runs an in-room chat over Photon. Pressing Return while the input field is selected, or calling
 * sendChatToAll, sends the typed text by RPC to every client. Each client's SendChatMessage then
 * prefixes the sender and appends the line to the label, scrolled to the bottom.
 */
using UnityEngine;
using yIRC;

public class PhotonChat : Photon.MonoBehaviour{
	public UIButton btnSend;
	public UIScrollView scrollview;
	public UILabel textBox;
	public UIInput inputBox;
	public UIScrollBar scrollbar;

	void Start () {
	
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Return)) {
			if(inputBox.isSelected){
				if(!PhotonNetwork.inRoom)
				{
					AddMessage("We are not connected to a room yet!");
					return;
				}
				Debug.Log("input is selected");
				SendChat(PhotonTargets.All);
			}else{
				Debug.Log("input is not selected");
			}
		}
	}
	public void AddMessage(string content){
		textBox.text += content+"\n";
		scrollview.UpdatePosition();
		scrollbar.value = 1;
	}
	
	[PunRPC]
	void SendChatMessage (string text, PhotonMessageInfo info)
	{
		AddMessage("["+info.sender+"] "+text);
	}
	public void sendChatToAll(){
		SendChat(PhotonTargets.All);
	}
	
	void SendChat (PhotonTargets target)
	{
		// An empty input sends nothing and keeps the field as it is.
		if (inputBox.value.Equals(string.Empty)) return;
		
		photonView.RPC("SendChatMessage", target, inputBox.value);
		inputBox.value = string.Empty;
	}
}
