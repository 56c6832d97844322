// Online play from the title screen: T19 multiplayer lobby and room, T18 IRC friends on a phone.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class OnlineTests : TestKit
    {
        [Fact]
        public void LobbyTakesItsBetAndTheRoomStartsTheRaceWhenAllAreReady()
        {
            Assert.Contains("PLEASE GO THROUGH ALL INGAME AND UI TUTORIALS", Play("click MultiplayerPan.onMultiplayerBtn", "show", "click TutorialManager.showGarageTip",
                "click TutorialManager.showEquipTip", "click TutorialManager.showMissionTip", "click TutorialManager.checkStartTip"));
            PlayerPrefs.SetInt("KEY_CP", 20000);
            Assert.Contains("NOT ENOUGH CP TO ENTER.", Play("click MultiplayerPan.onMultiplayerBtn", "wait 1", "click BetManager.onBtnStandarLobby", "show"));

            PlayerPrefs.SetInt("KEY_CP", 50000);
            string output = Play("click MultiplayerPan.onMultiplayerBtn", "wait 1", "click BetManager.onBtnStandarLobby", "wait 1", "show",
                "click InviteMenu.createRoomForInvite", "wait 1", "type PhotonChat.inputBox hi all", "click PhotonChat.sendChatToAll", "peer join Bob", "show",
                "click PlayerDisplayNode[1].onKickBtn", "peer join Cy", "peer ready Cy", "wait 0.1", "show", "click ReadyButton.toggleReady", "wait 1", "show");
            string[] shows = output.Split("\nscene ");
            Assert.Contains("MultiplayerPan/listRoomLabel: betSma", shows[0]);
            Assert.Contains("listRoomLabel: Room: 123 |      Player: 2/4", shows[1]);
            Assert.Matches(@"chatLog: \[GUEST_\d+\] hi all", shows[1]);
            Assert.Contains("listDisplayNode1/nameLabel: Bob - WAITING", shows[1]);
            Assert.Matches(@"listDisplayNode0/nameLabel: GUEST_\d+ - WAITING", shows[2]);
            Assert.Contains("listDisplayNode1/nameLabel: Cy - READY", shows[2]);
            Assert.StartsWith("InfiniteRun", shows[3]);
            Assert.Contains("CP 50000", shows[3]);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
