/*
 * Button handlers for entering multiplayer. Each checks the player's CP or diamond balance,
 * records the stake in RaceInfo, closes the bet menu on the parent MultiplayerPan and joins a
 * Photon lobby.
 */
using UnityEngine;

public class BetManager : MonoBehaviour
{
  public BetManager() {}

  /****************************************
   ******      BUTTON LISTENERS      ******
   ***************************************/
  
  public void updateBetAmount(int diamond, int cp)
  {
    RaceInfo.betAmount = cp;
    RaceInfo.betDiamond = diamond;
  }

  /// <summary>
  /// The standard lobby costs 25000 CP and uses lobbies[0]. The diamond lobby costs 3 diamonds and
  /// uses lobbies[1].
  /// </summary>
  public void onBtnStandarLobby()
  {
    if (CarInfo.cpAvailable < 25000)
    {
      TutorialManager.instance.onErrorMessage("NOT ENOUGH CP TO ENTER.");
      return;
    }
    updateBetAmount(0, 25000);
    transform.parent.GetComponent<MultiplayerPan>().onExitBetMenu();
    PhotonNetwork.JoinLobby(MultiplayerPan.lobbies[0]);
    // Clears the course choice to -1 after joining.
    RaceInfo.CourseSelected = -1;
  }

  public void onBtnDiamondLobby()
  {
    if (CarInfo.diamondAvailable < 3)
    {
      TutorialManager.instance.onErrorMessage("NOT ENOUGH DIAMOND TO ENTER.");
      return;
    }
    updateBetAmount(3, 0);
    transform.parent.GetComponent<MultiplayerPan>().onExitBetMenu();
    PhotonNetwork.JoinLobby(MultiplayerPan.lobbies[1]);
    RaceInfo.CourseSelected = -1;
  }

  public void leaveRoom()
  {
    PhotonNetwork.LeaveRoom();
  }

  public void leaveLobby()
  {
    PhotonNetwork.LeaveLobby();
  }
}
