/*
 * Flips the local ready flag and publishes it as the Photon player property "isReady" when in a
 * room. While ready, the abort sprite replaces the label and the background turns red.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;

public class ReadyButton : MonoBehaviour
{
    private bool isReady = false;
    public UILabel readyLabel;
    public UISprite abort;
    public UISprite bg;

    public void toggleReady()
    {
        isReady = !isReady;
        // Outside a room only the local flag and visuals change; nothing is sent.
        if (PhotonNetwork.inRoom)
        {
            ExitGames.Client.Photon.Hashtable prop = new ExitGames.Client.Photon.Hashtable();
            prop.Add("isReady", isReady);
            PhotonNetwork.player.SetCustomProperties(prop);
        }
        if (isReady)
        {
            abort.gameObject.SetActive(true);
            readyLabel.gameObject.SetActive(false);
            bg.color = new Color(1f, 0f, 0f);
        }
        else
        {
            abort.gameObject.SetActive(false);
            readyLabel.gameObject.SetActive(true);
            bg.color = new Color(0f, 0.87109375f, 1f);
        }
        
    }   
}
