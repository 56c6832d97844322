// The "InfiniteRun" scene: every race, with the components and inspector fields the scene holds.
// The cars, the police, the track blocks and the pickups are prefabs (InfiniteRunScene.Prefabs.cs).
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static partial class InfiniteRunScene
    {
        /// <summary>Top objects that no field of another script brings in; the rest Scene.Fill makes.</summary>
        static readonly Type[] roots =
        {
            typeof(NametagManager), typeof(F3DFXController), typeof(F3DPool), typeof(TutorialManager), typeof(StageMaster),
            typeof(CarGenerator), typeof(CarHP), typeof(Countdown), typeof(AcceMeter), typeof(DistanceTracker),
            typeof(HeatDisplay), typeof(RepairKitCounter), typeof(HealthWarning), typeof(TrackMeter), typeof(ComboDisplay),
            typeof(MissionMeter), typeof(PoliceMark), typeof(NucBomb), typeof(GoogleAnalyticsV3),
        };

        /// <summary>Menu parts that the race scene's scripts leave unset.</summary>
        static readonly string[] unset =
        {
            "RevivePanel.cashShop", "StageMaster.mFinishPan", "TutorialManager.tipCarSelect", "TutorialManager.tipStart",
            "TutorialManager.tipLobby", "TutorialManager.promptRegister",
        };

        /// <summary>
        /// Hooks that another part of this partial class may implement; a partial method with no
        /// implementing part does nothing when called. Build calls the first before anything is
        /// made and the second last.
        /// </summary>
        static partial void PrepareOnline();
        static partial void FinishOnline();

        /// <summary>
        /// Builds the scene in one pass, in dependent order: the top objects first, then the
        /// player, pickups and helicopter that look them up, then the hand-set gauges, then
        /// Scene.Fill over everything, then Finish, which reads what Fill made.
        /// </summary>
        public static void Build()
        {
            PrepareOnline();
            // The unset names are added for this build only and cleared again near the end, so
            // they do not carry into a later build.
            Scene.leftEmpty.UnionWith(unset);
            var camera = Scene.Add<Camera>("_Main Camera");
            camera.tag = "MainCamera";
            camera.gameObject.AddComponent<AudioListener>();
            camera.gameObject.AddComponent<CarCamera>();
            Scene.Add<ParticleCamera>("speedLines", camera.transform);
            Scene.Add<Camera>("tagCamera");
            var bgm = Scene.Add<BGMPlayer>("BGM");
            bgm.BGClips = new[] { new AudioClip("race0", 120f), new AudioClip("race1", 120f) };
            Scene.Add<PlayerSoundManager>("miscSound", bgm.transform);
            var nitro = Scene.Add<UISlider>("NitroBar");
            // The nitro script sits on the bar's own object and drives that bar.
            nitro.gameObject.AddComponent<Nitrogen_scr>().nitroMeter = nitro;
            var input = Scene.Add<InputV3>("_InputSensor");
            // One node per root type, named after the type and holding that component; top[i]
            // belongs to roots[i], which Root relies on.
            Component[] top = roots.Select(t => Scene.Node(t.Name).AddComponent(t)).ToArray();
            var stage = Root<StageMaster>(top);

            // Four tech buttons (two assault techs, the third slot, repair) and the charge button.
            var buttons = Enumerable.Range(0, 4).Select(i => Scene.Add<TechButton>("TechButton" + i)).ToArray();
            // techSlot follows the button's index: slots 0, 1 and 2 go to the three tech inputs,
            // slot 3 to repair.
            for (int i = 0; i < 4; i++) buttons[i].techSlot = i;
            input.tech1 = buttons[0];
            input.tech2 = buttons[1];
            input.tech3 = buttons[2];
            input.repair = buttons[3];
            var revive = Scene.Add<RevivePanel>("RevivePanel");
            // The revive panel shares the same button array as the inputs.
            revive.listTechBtns = buttons;
            stage.cCounter = Scene.Add<GoalCounter>("GoalCounter");
            stage.photonMain = Scene.Node("PhotonMain");
            stage.photonMain.SetActive(false);
            stage.PoliceMark = Root<PoliceMark>(top).gameObject;
            stage.missionMeter = Root<MissionMeter>(top).gameObject;
            stage.countUpTimer = Scene.Add<TimeCounter>("TimeCounter");
            stage.countDownTimer = Scene.Add<CountdownTimer>("CountdownTimer");
            // Both timers start disabled.
            stage.countUpTimer.enabled = stage.countDownTimer.enabled = false;
            // The bonus label starts invisible and its fade is discarded; includeChildren lets the
            // play tween also act on tweens under the label, such as the caption's.
            stage.countDownTimer.mTimeBonusLabel = Hidden<UILabel>("mTimeBonusLabel", stage.countDownTimer.transform, out _);
            Scene.Add<UILabel>("caption", stage.countDownTimer.mTimeBonusLabel.transform);
            stage.countDownTimer.mTimeBonusLabel.gameObject.AddComponent<UIPlayTween>().includeChildren = true;
            stage.CheckpointTag = Tag("CheckpointTag");
            // The stage and the revive panel hold the same finish and wreck tags, so both drive
            // one object.
            stage.FinishTag = revive.FinishTag = Tag("FinishTag");
            stage.WreckTag = revive.WreckTag = Tag("WreckTag");
            stage.PlayerWreck = Tag("PlayerWreck");
            stage.KillPlayer = Tag("KillPlayer");
            stage.checkerMark = Scene.Node("checker").transform;
            stage.MainCam = camera.transform;

            // Player runs after the top objects exist, since it looks up the scene's
            // F3DFXController.
            PlayerCar player = Player();
            stage.playerCarSingle = player.gameObject;
            stage.mPlayerTransform = player.transform;
            // Items runs after the tech buttons exist, since it gathers them from the scene.
            Items(top);
            Helicopter heli = Heli();
            stage.heli = heli;
            var generator = Root<CarGenerator>(top);
            generator.npcCar = EngineHost.Prefab("race/TrafficCar");
            generator.policeCar = EngineHost.Prefab("race/PoliceCar");
            // The generator keeps the roadblock's BlockadeParent component, not its object; police
            // get a gun controller of their own.
            generator.roadblock = EngineHost.Prefab("race/Roadblock").GetComponent<BlockadeParent>();
            generator.policeWeapon = Scene.Add<F3DFXController>("PoliceGuns");

            // The gauges and markers a player reads: hit points, each tech's stock, the places on the track meter.
            var hp = Root<CarHP>(top);
            // Each fill sprite's name is fixed by its role; every tech button gets a main and an
            // extra fill.
            hp.fillBar = Sprite("fillBar", hp.transform, "hp");
            foreach (TechButton button in buttons)
            {
                button.fillBar = Sprite("fillBar", button.transform, "tech");
                button.fill_extra = Sprite("fill_extra", button.transform, "tech+");
            }
            input.chargeWeapon = Scene.Add<ChargeWeapon>("ChargeWeapon");
            input.chargeWeapon.iconFill = Sprite("iconFill", input.chargeWeapon.transform, "charge");
            var heat = Root<HeatDisplay>(top);
            heat.fill = Sprite("fill", heat.transform, "heat");
            var meter = Root<TrackMeter>(top);
            meter.playerSprite = Sprite("playerSprite", meter.transform, "player").transform;
            meter.itemIcon_known = Sprite("itemIcon_known", meter.transform, "item").transform;
            meter.itemIcon_unknown = Sprite("itemIcon_unknown", meter.transform, "item").transform;
            // Fill runs once every hand-set reference is in place: the top objects, then the
            // buttons, then the other scripts made directly in Build.
            Scene.Fill(top);
            Scene.Fill(buttons);
            Scene.Fill(input, revive, stage.cCounter, stage.countUpTimer, stage.countDownTimer, heli, bgm, camera.GetComponentInChildren<ParticleCamera>());
            // Finish comes after Fill because it reads fields only Fill sets, such as the
            // tutorial's error message and its popup.
            Finish(top, player, revive);

            // The start lights show one at a time.
            var countdown = Root<Countdown>(top);
            // Each light is paired with its sprite name; both are hidden at the start.
            foreach (var light in new[] { (countdown.redLight, "red"), (countdown.greenLight, "green") })
            {
                light.Item1.GetComponent<UISprite>().spriteName = light.Item2;
                light.Item1.SetActive(false);
            }
            // Ends the unset list's effect before the online step runs.
            Scene.leftEmpty.Clear();
            FinishOnline();
        }

        /// <summary>
        /// Looks up T's slot in roots and casts the matching entry of top. A type missing from
        /// roots gives index -1, and indexing with it throws IndexOutOfRangeException.
        /// </summary>
        static T Root<T>(Component[] top) where T : Component { return (T)top[Array.IndexOf(roots, typeof(T))]; }

        /// <summary>A sprite that `show` reads by its name (a gauge's fill, a marker's place).</summary>
        static UISprite Sprite(string name, Transform parent, string sprite)
        {
            UISprite s = Scene.Add<UISprite>(name, parent);
            // The sprite name is fixed per role, e.g. hp for health fills, tech and tech+ for tech
            // fills.
            s.spriteName = sprite;
            return s;
        }

        /// <summary>A checkpoint tag: a label fading in (with its bonus line and background) when the tag plays.</summary>
        static CheckPointText Tag(string name)
        {
            var tag = Scene.Add<CheckPointText>(name);
            // includeChildren lets the play tween start the fades of the children made below.
            tag.playTween = tag.gameObject.AddComponent<UIPlayTween>();
            tag.playTween.includeChildren = true;
            // The main label's fade is kept as alphaLabel and the background's as alphaBG; the
            // bonus label's fade is discarded.
            tag.labelMain = Hidden<UILabel>("labelMain", tag.transform, out tag.alphaLabel);
            tag.labelBonus = Hidden<UILabel>("labelBonus", tag.transform, out _);
            Hidden<UISprite>("bg", tag.transform, out tag.alphaBG);
            tag.widthBG = tag.alphaBG.gameObject.AddComponent<TweenWidth>();
            // The background's width tween starts disabled.
            tag.widthBG.enabled = false;
            tag.sound = tag.gameObject.AddComponent<AudioSource>();
            return tag;
        }

        /// <summary>A widget at alpha 0 with the fade that shows it.</summary>
        static T Hidden<T>(string name, Transform parent, out TweenAlpha fade) where T : UIWidget
        {
            T widget = Scene.Add<T>(name, parent);
            // Alpha 0 with a disabled 0.3-second fade from 0 to 1, so the widget stays invisible
            // until something starts the fade.
            widget.alpha = 0f;
            fade = widget.gameObject.AddComponent<TweenAlpha>();
            fade.from = 0f;
            fade.to = 1f;
            fade.duration = 0.3f;
            fade.enabled = false;
            return widget;
        }

        /// <summary>A tutorial slide: its text fading in, how long until the next one, whether it stops the race, and the
        /// key it waits for (KeypressListener's flags, set by name).</summary>
        static TweenAlpha Slide(Transform parent, string text, bool freeze, params string[] flags)
        {
            UILabel label = Hidden<UILabel>("slide", parent, out TweenAlpha fade);
            label.text = text;
            var node = label.gameObject.AddComponent<IngameTipNode>();
            // Each slide waits 3 before the next; freeze chooses whether it stops the race.
            node.cooldownTime = 3f;
            node.doFreezeScreen = freeze;
            var listener = label.gameObject.AddComponent<KeypressListener>();
            listener.bomb = Scene.Find<NucBomb>();
            // Each flag name is set to true on the listener by reflection; a name with no public
            // field makes Set throw, and a slide with no flags sets none.
            foreach (string flag in flags) Set(listener, flag, true);
            // Slides start inactive; the returned fade is what the tip lists hold.
            label.gameObject.SetActive(false);
            return fade;
        }

        /// <summary>The tips of the four tutorial missions (lists 0, 1, 3 and 4; list 2 belongs to checkpoints nothing calls).</summary>
        static void Tips(TutorialManager tutorial)
        {
            Transform t = tutorial.transform;
            tutorial.ingameTipList0 = new[] { Slide(t, "STEER WITH A AND D", false, "listenAD"), Slide(t, "PRESS SPACE FOR NITRO", true, "listenSpace"),
                Slide(t, "PRESS K TO CHARGE", true, "listenK"), Slide(t, "REACH THE GOAL TO FINISH. PRESS SPACE", true) };
            tutorial.ingameTipList1 = new[] { Slide(t, "FIRE YOUR ASSAULT TECHS WITH U AND I", true, "listenUI"), Slide(t, "PRESS L TO REPAIR", true, "listenL") };
            // List 2 is an empty array rather than null.
            tutorial.ingameTipList2 = new TweenAlpha[0];
            tutorial.ingameTipList3 = new[] { Slide(t, "WRECKS RAISE YOUR HEAT AND THE POLICE COME. PRESS SPACE", true, "callPolice"),
                Slide(t, "AT HIGHER HEAT THE HELICOPTER JOINS. PRESS SPACE", true, "callHeli") };
            tutorial.ingameTipList4 = new[] { Slide(t, "PICK UP ITEMS ON THE ROAD; THE MAP SHOWS THE NEXT ONE. PRESS SPACE", true),
                Slide(t, "A NUKE WRECKS EVERYTHING AROUND IT. PRESS SPACE", true, "setOffBomb") };
        }

        /// <summary>What the scene holds once its references are made: hidden panels, array sizes, popups.</summary>
        static void Finish(Component[] top, PlayerCar player, RevivePanel revive)
        {
            var tutorial = Scene.Find<TutorialManager>();
            // Moves the error message under the popup, keeping its local position, then hides the
            // popup.
            tutorial.errorMsg.transform.SetParent(tutorial.errorMessagePopup.transform, false);
            tutorial.errorMessagePopup.SetActive(false);
            tutorial.itemManager = Scene.Find<MapItemManager>();
            Tips(tutorial);
            // The pause button and the revive panel start hidden.
            Scene.Find<PauseMenuButton>().gameObject.SetActive(false);
            revive.gameObject.SetActive(false);
            var meter = Scene.Find<TrackMeter>();
            // The multiplayer meter is added disabled, with four opponent markers that each hold
            // spike, shield and boost icon nodes.
            var multi = meter.gameObject.AddComponent<TrackMeter_Multiplayer>();
            multi.enabled = false;
            multi.opponentMiniCars = Enumerable.Range(0, 4).Select(i => Scene.Node("miniCar" + i, meter.transform).transform).ToArray();
            foreach (Transform mini in multi.opponentMiniCars)
                foreach (string icon in new[] { "spike", "shield", "boost" }) Scene.Node(icon, mini);
            Scene.Fill(multi);
            var tags = Scene.Find<NametagManager>();
            // Five name tags, each with a widget and an hp fill sprite, filled together
            // afterwards.
            tags.tags = Enumerable.Range(0, 5).Select(i => Scene.Add<NameTag>("tag" + i, tags.transform)).ToArray();
            foreach (NameTag tag in tags.tags)
            {
                tag.widget = tag.gameObject.AddComponent<UIWidget>();
                tag.fillContent = Sprite("fillContent", tag.transform, "hp");
            }
            Scene.Fill(tags.tags);
            // The player car is switched off last, after everything that refers to it has been
            // wired.
            player.gameObject.SetActive(false);
        }
    }
}
