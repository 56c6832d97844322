// The "TitleScreen" scene: all menus, with the components and inspector fields the scene holds.
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static partial class TitleScreenScene
    {
        // Parts of the scene kept in files of their own (TitleScreenScene.*.cs): what they need filled, and what they set after.
        static partial void PrepareSocial();
        static partial void FinishSocial();
        static partial void PrepareOnline();
        static partial void FinishOnline();

        /// <summary>The scene's top objects; what they reference is made by Scene.Fill.</summary>
        static readonly Type[] roots =
        {
            typeof(TitleScreenManager), typeof(SaveDataManager), typeof(TutorialManager), typeof(PopupManager),
            typeof(GenuinCheck), typeof(CpDisplay), typeof(UISfx), typeof(BGMPlayer), typeof(SettingsMenu),
            typeof(ShopMenu), typeof(TwitterHelper), typeof(LeaderBoardPan), typeof(MissionGrid), typeof(TuneMenu),
            typeof(TpExpansionPan), typeof(UpgradePropt), typeof(AssultTechMenu), typeof(NoCPPrompt), typeof(ReplyPan),
            typeof(PlayerMetGrid), typeof(RoomDisplay), typeof(InviteMenu), typeof(PromptLogin), typeof(PromptPromo),
            typeof(FreeCpGrid), typeof(TitleScreenHelper),
        };

        public static void Build()
        {
            PrepareSocial();
            PrepareOnline();
            var camera = Scene.Add<Camera>("Main Camera");
            camera.tag = "MainCamera";
            Scene.Add<KongregateHelper>("Kongregate");
            Component[] top = roots.Select(t => Scene.Node(t.Name).AddComponent(t)).ToArray();

            // Mission rows sit in a clipped panel.
            var missionPanel = Scene.Add<UIPanel>("MissionPanel");
            var missions = Scene.Add<CourseMissionGrid>("missionSelect", missionPanel.transform);
            missions.Container = EngineHost.Prefab("rows/MissionNode");
            missions.scrollview = Scene.Add<UIScrollView>("scrollview", Scene.Node("scroll", missionPanel.transform).transform);

            var grids = new Component[] { Scene.Add<LeaderGrid>("LeaderGrid", Scene.Add<UIPanel>("LeaderPanel").transform), Scene.Add<InboxGrid>("InboxGrid"), Scene.Add<FriendGrid>("FriendGrid"),
                Scene.Add<AppReqGrid>("AppReqGrid"), Scene.Add<ItemGrid>("ItemGrid") };
            ((LeaderGrid)grids[0]).Container = EngineHost.Prefab("rows/LeaderNode");
            ((InboxGrid)grids[1]).Container = EngineHost.Prefab("rows/InboxNode");
            ((FriendGrid)grids[2]).friendNode = EngineHost.Prefab("rows/FriendContainer");
            ((AppReqGrid)grids[3]).friendNode = EngineHost.Prefab("rows/AppReqNode");
            ((ItemGrid)grids[4]).Container = EngineHost.Prefab("rows/ItemNode");
            ((PlayerMetGrid)top[Array.IndexOf(roots, typeof(PlayerMetGrid))]).Container = EngineHost.Prefab("rows/PlayerNode");
            ((MissionGrid)top[Array.IndexOf(roots, typeof(MissionGrid))]).Container = EngineHost.Prefab("rows/MissionContainer");

            Scene.Fill(grids);
            Scene.Fill(top);
            Scene.Fill(missions);

            var tutorial = Scene.Find<TutorialManager>();
            foreach (var popup in new[] { (tutorial.errorMsg, tutorial.errorMessagePopup), (tutorial.labelReleaseMSG, tutorial.releasePopup),
                (tutorial.invitationMsg, tutorial.invitePopup), (tutorial.userNotfoundLabel, tutorial.userNotFoundPopup) })
            {
                popup.Item1.transform.SetParent(popup.Item2.transform, false);
                popup.Item2.SetActive(false);
            }
            Scene.Find<GenuinCheck>().gameblocker.gameObject.SetActive(false);
            Scene.Find<BGMPlayer>().BGClips = new[] { new AudioClip("bgm0", 120f), new AudioClip("bgm1", 120f) };

            // The course screen sits in the panel that it fades in and closes.
            var coursePanel = Scene.Add<UIPanel>("CoursePanel");
            coursePanel.gameObject.AddComponent<TweenAlpha>().enabled = false;
            Scene.Find<CourseSelectHelper>().transform.SetParent(coursePanel.transform, false);
            foreach (UISprite page in Scene.Find<CourseSelectHelper>().list_courseSprite) page.gameObject.AddComponent<UIButton>();

            // The single-player finish screen: its record pane, rank letters, and the steps its tweens call when they end.
            var finish = Scene.Find<SinglePlayerFinish>();
            Scene.Fill(Scene.Add<RecordPane>("RecordPane", finish.transform));
            finish.mayham.transform.SetParent(finish.transform, false);
            for (int i = 0; i < finish.listRankLetters.Length; i++) Letter(finish.listRankLetters[i], finish.rankLetters, "rank" + i);
            finish.GetComponent<UIPlayTween>().onFinished.Add(new EventDelegate(finish.mayham, "animateMayham"));
            finish.labelLapResult.GetComponent<TweenAlpha>().onFinished.Add(new EventDelegate(finish, "onRankEnter"));
            finish.labelLapResult.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(finish, "onEnterDailyRank"));
            finish.rankLetters.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(finish, "onRankEnterFinished"));
            // The ranked finish screen (after a race against rivals) counts its prize once it has faded in.
            var ranked = Scene.Find<MultiplayerFinish>();
            for (int i = 0; i < ranked.listRankLetters.Length; i++) Letter(ranked.listRankLetters[i], ranked.rankLetters, "place" + (i + 1));
            ranked.GetComponent<UIPlayTween>().onFinished.Add(new EventDelegate(ranked, "animateScore"));
            ranked.rankLetters.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(ranked, "onRankEnterFinished"));

            // The achievements board sits in the single-player pane.
            Scene.Find<MissionGrid>().transform.SetParent(Scene.Find<SinglePlayerPane>().transform, false);

            // Panels that their code opens with SetActive(true) start closed.
            var manager = Scene.Find<TitleScreenManager>();
            manager.loginMenu.label_UserName.transform.SetParent(manager.mTitlePan.transform, false);
            foreach (Component c in new Component[] { manager.loginMenu, manager.playerFinish, manager.multiPlayerFinish, manager.garageManager })
                c.gameObject.SetActive(false);
            FinishSocial();
            FinishOnline();
        }

        public static void RegisterPrefabs()
        {
            EngineHost.RegisterPrefab("rows/MissionNode", () => Row<MissionNode>("MissionNode"));
            EngineHost.RegisterPrefab("rows/LeaderNode", () => Row<LeaderNode>("LeaderNode"));
            EngineHost.RegisterPrefab("rows/InboxNode", () => Row<InboxNode>("InboxNode"));
            EngineHost.RegisterPrefab("rows/FriendContainer", () => Row<FriendContainer>("FriendContainer"));
            EngineHost.RegisterPrefab("rows/AppReqNode", () => Row<AppReqNode>("AppReqNode"));
            EngineHost.RegisterPrefab("rows/ItemNode", () => Row<ItemNode>("ItemNode"));
            EngineHost.RegisterPrefab("rows/PlayerNode", () => Row<PlayerNode>("PlayerNode"));
            EngineHost.RegisterPrefab("rows/MissionContainer", () => Row<MissionContainer>("MissionContainer"));
        }

        /// <summary>A finish screen's rank letter, shown inside the widget that fades the letters in.</summary>
        static void Letter(UISprite letter, UIWidget letters, string name)
        {
            letter.spriteName = name;
            letter.transform.SetParent(letters.transform, false);
        }

        static GameObject Row<T>(string name) where T : Component
        {
            T row = Scene.Add<T>(name);
            Scene.Fill(row);
            return row.gameObject;
        }
    }
}
