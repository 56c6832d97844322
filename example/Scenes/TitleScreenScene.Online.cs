// The title's online pieces: the bet menu inside the multiplayer pane and the panels it closes on accepting an invite;
// the room display (player rows, the ready button and the room chat) inside the invite car select; the online
// race's finish screen.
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
            foreach (string part in new[] { "labelLapResult", "labelDailyRank", "rankLetters" })
                Scene.Needs("MultiplayerFinish." + part, typeof(TweenAlpha), typeof(TweenScale));
            Scene.Holds("MultiplayerFinish.listRankLetters", 5);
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
            // The online finish screen (with the win-loss record) counts the points up once it has shown, then shows the place,
            // the daily rank and the time.
            var finish = manager.multiPlayerFinish;
            Scene.Fill(Scene.Add<RankedRecordPane>("RankedRecordPane", finish.transform));
            for (int i = 0; i < finish.listRankLetters.Length; i++)
            {
                finish.listRankLetters[i].spriteName = "rank" + i;
                finish.listRankLetters[i].transform.SetParent(finish.rankLetters.transform, false);
            }
            finish.GetComponent<UIPlayTween>().onFinished.Add(new EventDelegate(finish, "animateScore"));
            finish.rankLetters.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(finish, "onRankEnterFinished"));
            finish.rankLetters.GetComponent<TweenAlpha>().onFinished.Add(new EventDelegate(finish, "onEnterDailyRank"));
            finish.labelDailyRank.GetComponent<TweenAlpha>().onFinished.Add(new EventDelegate(finish, "onEnterLapseResult"));
        }
    }
}
