// Registers the game's scenes and prefabs with the engine stand-in, as the built game holds them.
using UnityEngine;

namespace Example
{
    public static class Game
    {
        /// <summary>
        /// Fills Scene's lookup tables and then registers the scenes and prefabs; Scene.Fill only
        /// reads these tables when a builder runs, and Program calls this before loading the title
        /// screen, so everything is in place before any scene is built.
        /// </summary>
        public static void Register()
        {
            // What each script takes from its own object with GetComponent.
            Scene.Needs("PlayTweenPlayer", typeof(UIPlayTween));
            // Each listed part is added only if the object lacks it; a TweenAlpha added this way
            // fades from 0 to 1 over 0.3 seconds and starts disabled.
            Scene.Needs("PopupPrompt", typeof(UIWidget), typeof(TweenAlpha), typeof(TweenPosition));
            // Fill walks each component's base types up to MonoBehaviour, so a key naming a base
            // type also applies to its subclasses; an added PopupPrompt is itself queued and gets
            // the parts from the entry above.
            Scene.Needs("PromptRepair", typeof(PopupPrompt));
            Scene.Needs("UITip", typeof(UIWidget), typeof(TweenAlpha));
            Scene.Needs("ReplyPan", typeof(UIPanel), typeof(TweenAlpha));
            Scene.Needs("SettingsMenu", typeof(UIPanel), typeof(TweenAlpha));
            // When Fill adds a UIPlayTween and the object has no TweenAlpha yet, it also adds a
            // hidden fade for the play tween to run.
            Scene.Needs("ConfirmDialogue", typeof(UIPanel), typeof(UIWidget), typeof(UIPlayTween));
            Scene.Needs("Countdown", typeof(PlayTweenPlayer), typeof(UIPanel));
            Scene.Needs("PanelEnter", typeof(UIPanel), typeof(UIPlayTween));
            Scene.Needs("LeaderBoardPan", typeof(UIPanel), typeof(UIPlayTween));
            Scene.Needs("TpExpansionPan", typeof(UIPanel), typeof(UIPlayTween));
            Scene.Needs("TuneMenu", typeof(UIPanel), typeof(UIPlayTween));
            Scene.Needs("UpgradePropt", typeof(UIPanel), typeof(UIPlayTween));
            Scene.Needs("UnlockCarPrompt", typeof(UIPanel), typeof(UIPlayTween));
            Scene.Needs("SinglePlayerPane", typeof(PlayTweenPlayer), typeof(UIPlayTween), typeof(UIWidget));
            Scene.Needs("LoginMenu", typeof(PlayTweenPlayer));
            Scene.Needs("InviteMenu", typeof(PlayTweenPlayer));
            Scene.Needs("LoadingTip", typeof(UILabel), typeof(TweenAlpha));
            Scene.Needs("ShopCPLabel", typeof(UILabel));
            Scene.Needs("MissionContainer", typeof(UIButton));
            // A "Type.field" key gives parts to the object Fill puts in that field, not to the
            // script's own object.
            Scene.Needs("MissionContainer.label_reward", typeof(TweenAlpha));
            Scene.Needs("MissionContainer.btnReceive", typeof(UIButton));
            Scene.Needs("LeaderNode", typeof(UIDragScrollView), typeof(UIWidget));
            // All four popup fields get the same pair of parts.
            foreach (string popup in new[] { "errorMessagePopup", "invitePopup", "releasePopup", "userNotFoundPopup" })
                Scene.Needs("TutorialManager." + popup, typeof(UIWidget), typeof(UIPlayTween));
            foreach (string tip in new[] { "modeTip", "multiPlayerTip" })
                Scene.Needs("TutorialManager." + tip, typeof(UIWidget), typeof(TweenAlpha));
            Scene.Needs("TutorialManager.missionTip", typeof(UILabel), typeof(TweenAlpha));
            Scene.Needs("Countdown.greenLight", typeof(UISprite));
            Scene.Needs("Countdown.redLight", typeof(UISprite));
            Scene.Needs("SinglePlayerPane.techBtn3", typeof(AssultTechButton));
            Scene.Needs("ThirdTechListener.thirdTech", typeof(AssultTechButton));
            Scene.Needs("StatsPanel.upgradePromptPan", typeof(UpgradePropt));
            // Each of the four car scripts gets a ParticleSystem on both of its effect fields, so
            // eight entries in all.
            foreach (string owner in new[] { "AI_Player", "OpponentCar", "PlayerCar", "PoliceCarV2" })
            {
                Scene.Needs(owner + ".shockAffect", typeof(ParticleSystem));
                Scene.Needs(owner + ".repairAffect", typeof(ParticleSystem));
            }
            // Each listed field's object is placed under a new "<field>Box" node below the owner
            // rather than directly under it.
            Scene.Boxed("LeaderNode.label_rank2", "ReplyPan.inputTo", "AppReqNode.check1", "StatsPanel.labelCostDia");
            // Fields of these types get an object of their own under their owner, and a field of
            // the same type on one of these components stays empty.
            Scene.Distinct(typeof(PopupPrompt), typeof(ConfirmDialogue), typeof(UITip));
            // An empty array field gets this many blank entries, named from the field, here
            // list_icon0 to list_icon9; an array that already has entries is kept, and a field
            // with no count becomes an empty array.
            Scene.Holds("AssultTechButton.list_icon", 10);
            Scene.Holds("TutorialManager.garageTip", 4);
            // Combined with the count above, each of the four entries gets a UILabel and a
            // TweenAlpha; the order of Holds and Needs does not matter, since both are read at
            // fill time.
            Scene.Needs("TutorialManager.garageTip", typeof(UILabel), typeof(TweenAlpha));
            Scene.Holds("TutorialManager.ingameTip", 7);
            Scene.Needs("TutorialManager.ingameTip", typeof(UIWidget), typeof(TweenAlpha));
            Scene.Holds("TutorialManager.equipTip", 3);
            Scene.Holds("TutorialManager.tuneTip", 3);
            Scene.Holds("TutorialManager.MISC", 1);
            Scene.Holds("CourseSelectHelper.list_courseSprite", 3);
            Scene.Holds("AssultTechButtonV2.listNodes", 6);
            Scene.Needs("AssultTechButtonV2.listNodes", typeof(TweenAlpha));
            Scene.Holds("PromptTechSell.techIcons0", 7);
            Scene.Holds("PromptTechSell.techIcons1", 7);
            Scene.Holds("PromptEquip.techIcons", 7);
            Scene.Holds("PromptDifficulty.carIcons", 9);
            Scene.Holds("PromptTechRecommand.techIcons0", 7);
            Scene.Holds("PromptTechRecommand.techIcons1", 7);
            Scene.Needs("CourseSelectHelper.list_courseSprite", typeof(UIButton));
            Scene.Holds("TechButton.list_icon", 7);
            Scene.Holds("AI_ParticleController.list_rimsparkParticle", 4);
            Scene.Holds("AI_ParticleController.tailLight", 2);
            Scene.Holds("LeaderboardTags.tag", 4);
            Scene.Holds("LeaderboardTags.tagHighlighted", 4);
            Scene.Holds("LeaderNode.crowns", 3);
            Scene.Holds("LeaderGrid.toggleBtnTexts", 2);
            Scene.Needs("LeaderGrid.scrollview", typeof(UIPanel));
            foreach (string panel in new[] { "AssultTechFiller", "GarageManager", "MultiplayerFinish", "RevivePanel", "ScorePanPlayer", "SinglePlayerFinish" })
                Scene.Needs(panel, typeof(UIPlayTween));
            Scene.Needs("LoadingScreen", typeof(UIPlayTween), typeof(PlayTweenPlayer));
            foreach (string part in new[] { "labelLapResult", "labelDailyRank", "rankLetters" })
                Scene.Needs("SinglePlayerFinish." + part, typeof(TweenAlpha), typeof(TweenScale));
            // There is no Needs entry for this key, so the six entries stay blank objects of the
            // array's element type.
            Scene.Holds("SinglePlayerFinish.listRankLetters", 6);
            Scene.Needs("MultiplayerFinish.rankLetters", typeof(TweenAlpha), typeof(TweenScale));
            Scene.Holds("MultiplayerFinish.listRankLetters", 5);
            // The debug scenes' components (the host's `add`): what each takes from its own object, and its clips.
            Scene.Needs("AddForceTest", typeof(Rigidbody));
            Scene.Needs("TestGuiLabel", typeof(UILabel));
            Scene.Needs("ParticlePlayback", typeof(ParticleSystem));
            Scene.Needs("SFXTester", typeof(AudioSource));
            Scene.Needs("ReporterGUI", typeof(Reporter));
            // The tester's clip array gets two blank entries.
            Scene.Holds("SFXTester.listClip", 2);
            // Registers the builder that the engine host calls when the scene is loaded by name.
            EngineHost.RegisterScene("TitleScreen", TitleScreenScene.Build);
            TitleScreenScene.RegisterPrefabs();
            EngineHost.RegisterScene("InfiniteRun", InfiniteRunScene.Build);
            InfiniteRunScene.RegisterPrefabs();
            // Adds the network prefabs "_Player" and "AIPlayer_photon" that the online race
            // spawns.
            InfiniteRunScene.RegisterOnline();
        }

        /// <summary>The player's CP and diamonds, for `show`.</summary>
        public static string Purse()
        {
            // Ends with a newline, so Show can append it with Write; for 120 CP and 5 diamonds it
            // gives "CP 120, diamonds 5".
            return "CP " + CarInfo.cpAvailable + ", diamonds " + CarInfo.diamondAvailable + "\n";
        }
    }
}
