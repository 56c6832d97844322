// The title's online pieces: the bet menu inside the multiplayer pane and the panels it closes on accepting an invite;
// the room display (player rows, the ready button and the room chat) inside the invite car select.
using UnityEngine;

namespace Example
{
    public static partial class TitleScreenScene
    {
        static partial void PrepareOnline()
        {
            Scene.Needs("BetManager", typeof(PlayTweenPlayer), typeof(UIPlayTween));
            Scene.Holds("RoomDisplay.listDisplayNode", 5);
            Scene.Distinct(typeof(PlayerDisplayNode));
        }

        static partial void FinishOnline()
        {
            var online = Scene.Find<MultiplayerPan>();
            online.betScreen.transform.SetParent(online.transform, false);
            online.betScreen.gameObject.SetActive(false);
            // What the pane closes on accepting an invite.
            var manager = Scene.Find<TitleScreenManager>();
            online.uiPlayLoadingScreen = Scene.Find<LoadingScreen>().GetComponent<UIPlayTween>();
            online.playBetSelect = online.betScreen.GetComponent<PlayTweenPlayer>();
            online.playUserLogin = manager.loginMenu.GetComponent<PlayTweenPlayer>();
            online.uiPlaySinglePlayerFinish = manager.playerFinish.gameObject;
            online.uiPlayMultiplayerFinish = manager.multiPlayerFinish.gameObject;
            online.coursePanGo = Scene.Find<CourseSelectHelper>().transform.parent.gameObject;
            online.settingsPageGo = Scene.Find<SettingsMenu>().gameObject;
            var room = Scene.Find<RoomDisplay>();
            room.carSelect = online.playCarSelect_invite;
            room.transform.SetParent(room.carSelect.transform, false);
            Scene.Fill(Scene.Add<ReadyButton>("ReadyButton", room.transform));
            // The room chat writes to the pane's chat log, which the pane clears on joining a room.
            var chat = Scene.Add<PhotonChat>("PhotonChat", room.transform);
            chat.gameObject.AddComponent<PhotonView>();
            chat.textBox = online.chatLog;
            Scene.Fill(chat);
        }
    }
}
