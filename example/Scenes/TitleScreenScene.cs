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
            typeof(FreeCpGrid), typeof(TitleScreenHelper), typeof(RepairMeter),
        };

        public static void Build()
        {
            PrepareSocial();
            PrepareOnline();
            var camera = Scene.Add<Camera>("Main Camera");
            camera.tag = "MainCamera";
            Scene.Add<KongregateHelper>("Kongregate");
            // The single-player pane comes first, so the fields that name "the" pane get it; online play has two more.
            var singlePane = Scene.Add<SinglePlayerPane>("SinglePlayerPane");
            singlePane.isSinglePlayerPan = true;
            var onlinePane = Scene.Add<SinglePlayerPane>("OnlineCarSelect");
            var invitePane = Scene.Add<SinglePlayerPane>("InviteCarSelect");
            Component[] top = roots.Select(t => Scene.Node(t.Name).AddComponent(t)).ToArray();
            var shop = Scene.Find<ShopMenu>();
            shop.listBtn = new ShopBtn[7];
            for (int tech = 0; tech < 7; tech++)
            {
                shop.listBtn[tech] = Scene.Add<ShopBtn>("ShopBtn" + tech, shop.transform);
                shop.listBtn[tech].tech = tech;
            }
            // The tech loadout: a button a tech in the menu, three slots on the single-player pane.
            var techMenu = Scene.Find<AssultTechMenu>();
            techMenu.listBtn = new AssultTechButtonV2[6];
            for (int tech = 0; tech < 6; tech++)
            {
                techMenu.listBtn[tech] = Scene.Add<AssultTechButtonV2>("TechBtn" + tech, techMenu.transform);
                techMenu.listBtn[tech].tech = tech;
                techMenu.listBtn[tech].fillerNode1 = Scene.Add<AssultTechFiller>("filler1", techMenu.listBtn[tech].transform);
                techMenu.listBtn[tech].fillerNode1.fillerNumber = 1;
            }
            techMenu.listGarageAssultBtn = new AssultTechButton[3];
            for (int slot = 0; slot < 3; slot++)
            {
                techMenu.listGarageAssultBtn[slot] = Scene.Add<AssultTechButton>("TechSlot" + slot, singlePane.transform);
                techMenu.listGarageAssultBtn[slot].buttonNumber = slot;
                techMenu.listGarageAssultBtn[slot].isSinglePlayer = true;
            }
            singlePane.techBtn3 = techMenu.listGarageAssultBtn[2].gameObject;
            var tune = Scene.Find<TuneMenu>();
            var gauges = new StateGauge[6];
            for (int gauge = 0; gauge < 6; gauge++)
            {
                gauges[gauge] = Scene.Add<StateGauge>("StateGauge" + gauge, tune.transform);
                gauges[gauge].gauge = gauge;
            }
            var online = Scene.Find<MultiplayerPan>() ?? Scene.Add<MultiplayerPan>("MultiplayerPan");
            online.playCarSelect = online.uiPlayMultiplayerPlayer = onlinePane;
            online.playCarSelect_invite = invitePane;
            Scene.Find<RoomDisplay>().carSelect = onlinePane;

            // The course carousel, and the difficulty tiers whose missions open in a clipped panel.
            var coursePanel = Scene.Add<UIPanel>("CoursePanel");
            coursePanel.gameObject.AddComponent<TweenAlpha>().enabled = false;
            var course = Scene.Add<CourseSelectHelper>("CourseSelectHelper", coursePanel.transform);
            var tiers = Scene.Add<DifficultySelect>("DifficultySelect");
            tiers.grid = Scene.Add<UIGrid>("grid", tiers.transform);
            for (int id = 0; id <= 10; id++)
            {
                var tier = Scene.Add<MissionCategory>("MissionCategory" + id, tiers.grid.transform);
                tier.id = id;
                tier.categorySelect = tiers.gameObject;
            }
            var missionPanel = Scene.Add<UIPanel>("MissionPanel");
            var missions = Scene.Add<CourseMissionGrid>("missionSelect", missionPanel.transform);
            missions.Container = EngineHost.Prefab("rows/MissionNode");
            missions.scrollview = Scene.Add<UIScrollView>("scrollview", missionPanel.transform);

            var grids = new Component[] { Scene.Add<LeaderGrid>("LeaderGrid", Scene.Add<UIPanel>("LeaderPanel").transform), Scene.Add<InboxGrid>("InboxGrid"), Scene.Add<FriendGrid>("FriendGrid"),
                Scene.Add<AppReqGrid>("AppReqGrid"), Scene.Add<ItemGrid>("ItemGrid") };
            ((LeaderGrid)grids[0]).Container = EngineHost.Prefab("rows/LeaderNode");
            ((InboxGrid)grids[1]).Container = EngineHost.Prefab("rows/InboxNode");
            ((FriendGrid)grids[2]).friendNode = EngineHost.Prefab("rows/FriendContainer");
            ((AppReqGrid)grids[3]).friendNode = EngineHost.Prefab("rows/AppReqNode");
            ((ItemGrid)grids[4]).Container = EngineHost.Prefab("rows/ItemNode");
            ((PlayerMetGrid)top[Array.IndexOf(roots, typeof(PlayerMetGrid))]).Container = EngineHost.Prefab("rows/PlayerNode");
            ((MissionGrid)top[Array.IndexOf(roots, typeof(MissionGrid))]).Container = EngineHost.Prefab("rows/MissionContainer");

            ((FriendGrid)grids[2]).singlePlayerpanInvite = invitePane;
            Scene.Fill(singlePane, onlinePane, invitePane);
            Scene.Fill(grids);
            Scene.Fill(top.Concat(new Component[] { online }).Concat(shop.listBtn).Concat(gauges).Concat(techMenu.listBtn).Concat(techMenu.listBtn.Select(b => b.fillerNode1))
                .Concat(techMenu.listGarageAssultBtn).ToArray());
            Scene.Fill(missions, course, tiers);
            Scene.Fill(tiers.grid.GetComponentsInChildren<MissionCategory>());

            var tutorial = Scene.Find<TutorialManager>();
            foreach (var popup in new[] { (tutorial.errorMsg, tutorial.errorMessagePopup), (tutorial.labelReleaseMSG, tutorial.releasePopup),
                (tutorial.invitationMsg, tutorial.invitePopup), (tutorial.userNotfoundLabel, tutorial.userNotFoundPopup) })
            {
                popup.Item1.transform.SetParent(popup.Item2.transform, false);
                popup.Item2.SetActive(false);
            }
            Scene.Find<GenuinCheck>().gameblocker.gameObject.SetActive(false);
            Scene.Find<BGMPlayer>().BGClips = new[] { new AudioClip("bgm0", 120f), new AudioClip("bgm1", 120f) };

            // The car price tag carries its diamond cost as a child.
            Scene.Add<UILabel>("diamondCost", Scene.Find<StatsPanel>().carCost.transform);

            // The single-player finish screen: its record pane, rank letters, and the steps its tweens call when they end.
            var finish = Scene.Find<SinglePlayerFinish>();
            Scene.Fill(Scene.Add<RecordPane>("RecordPane", finish.transform));
            finish.mayham.transform.SetParent(finish.transform, false);
            for (int i = 0; i < finish.listRankLetters.Length; i++) Letter(finish.listRankLetters[i], finish.rankLetters, "rank" + i);
            finish.GetComponent<UIPlayTween>().onFinished.Add(new EventDelegate(finish.mayham, "animateMayham"));
            finish.labelLapResult.GetComponent<TweenAlpha>().onFinished.Add(new EventDelegate(finish, "onRankEnter"));
            finish.labelLapResult.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(finish, "onEnterDailyRank"));
            finish.rankLetters.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(finish, "onRankEnterFinished"));
            // The ranked finish screen (after a race against rivals or online) is set up with the online pieces (TitleScreenScene.Online.cs).

            // The garage holds the car's stats; the achievements board sits in the single-player pane.
            Scene.Find<StatsPanel>().transform.SetParent(Scene.Find<GarageManager>().transform, false);
            Scene.Find<MissionGrid>().transform.SetParent(Scene.Find<SinglePlayerPane>().transform, false);
            // The car's ability shows under its stats; the unlock prompt fades itself in.
            Scene.Fill(Scene.Add<AbilityDisplay>("AbilityDisplay", Scene.Find<StatsPanel>().transform));
            var unlock = Scene.Find<UnlockCarPrompt>();
            unlock.playTween = unlock.GetComponent<UIPlayTween>();
            // The loading screen's play tween fades its tip in too.
            var loading = Scene.Find<LoadingScreen>();
            loading.loadingTip.transform.SetParent(loading.transform, false);
            loading.GetComponent<UIPlayTween>().includeChildren = true;
            // The repair meter's timers sit in its two panes (the single-player pane's, the garage's); the repair prompt is its own popup.
            var meter = Scene.Find<RepairMeter>();
            meter.label_timeRemain.transform.SetParent(meter.repairUIs.transform, false);
            meter.label_timeRemainGarage.transform.SetParent(meter.repairUIs_garage.transform, false);
            var repair = Scene.Find<PromptRepair>();
            repair.prompt = repair.GetComponent<PopupPrompt>();
            repair.labelDescr0.transform.SetParent(repair.goFacebook.transform, false); // "OR repair ...", beside the invite button
            repair.labelDescr1.transform.SetParent(repair.goNormal.transform, false);

            // Panels that their code opens with SetActive(true) start closed.
            var manager = Scene.Find<TitleScreenManager>();
            manager.loginMenu.label_UserName.transform.SetParent(manager.mTitlePan.transform, false);
            foreach (Component c in new Component[] { techMenu, shop, singlePane, onlinePane, invitePane, manager.loginMenu, manager.playerFinish, manager.multiPlayerFinish, manager.garageManager, coursePanel, tiers, missionPanel })
                c.gameObject.SetActive(false);
            // Popups, tips and dialogues start closed; a title written in the scene is shown here as the popup's name.
            foreach (PopupPrompt popup in EngineHost.SceneObjects().SelectMany(g => g.GetComponents<PopupPrompt>()).ToArray())
            {
                if (popup.title.text == "") popup.title.text = popup.name;
                popup.gameObject.SetActive(false);
            }
            foreach (UITip tip in EngineHost.SceneObjects().SelectMany(g => g.GetComponents<UITip>()).ToArray())
                tip.gameObject.SetActive(false);
            foreach (ConfirmDialogue dialogue in EngineHost.SceneObjects().SelectMany(g => g.GetComponents<ConfirmDialogue>()).ToArray())
            {
                if (dialogue.labelTitle.text == "") dialogue.labelTitle.text = dialogue.name;
                dialogue.playTween = dialogue.GetComponent<UIPlayTween>(); // a dialogue's play tween fades the dialogue itself
                dialogue.gameObject.SetActive(false);
            }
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
