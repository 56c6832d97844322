// The title's social rewards and real-money shop: Facebook, Twitter, free CP, shop, Kongregate start-up.
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class SocialTests : TestKit
    {
        /// <summary>The web build on the Facebook canvas, signed in as a profile with three friends.</summary>
        void OnCanvas()
        {
            // Writes a profile with two friends and one invitable friend to a file in dataDir;
            // GAME_FB_PROFILE below points the game at it.
            string profile = Path.Combine(dataDir, "profile.json");
            File.WriteAllText(profile, "{\"id\":\"100\",\"first_name\":\"Max\",\"last_name\":\"Racer\",\"friends\":{\"data\":[" +
                "{\"id\":\"1\",\"first_name\":\"Ann\",\"last_name\":\"Lee\"},{\"id\":\"2\",\"first_name\":\"Bob\",\"last_name\":\"Kim\"}]}," +
                "\"invitable_friends\":{\"data\":[{\"id\":\"3\",\"first_name\":\"Cy\",\"last_name\":\"Dee\"}]}}");
            settings["GAME_PLATFORM"] = "WebGLPlayer";
            settings["GAME_FB_PROFILE"] = profile;
        }

        [Fact]
        public void FacebookInviteAndSharePayOnceAndACancelPaysNothing()
        {
            OnCanvas();
            // The asserts below read log text, such as the no-reward line and the analytics event.
            settings["GAME_LOG"] = "1";
            settings["GAME_FB_CANCEL"] = "1";
            // With GAME_FB_CANCEL set, both the invite send and the share (FreeCpNode[1]) come
            // back cancelled: two no-reward lines and an unchanged 50000 CP and 10 diamonds.
            string cancelled = Play("click FacebookHelper.LoginToFacebook", "click FreeCpNode.onClick", "click AppReqGrid.onSendBtn",
                "click FreeCpNode[1].onClick", "wait 3", "show");
            Assert.Equal(2, Regex.Matches(cancelled, "cancel or error, no reward").Count);
            Assert.Contains("CP 50000, diamonds 10", cancelled);

            settings.Remove("GAME_FB_CANCEL");
            // Without the cancel flag: an invite through the popup, a second invite click the same
            // day, a share, then a second share.
            string output = Play("wait 0.1", "show", "click FreeCpNode.onClick", "click FacebookHelper.onInvitePopupBtn", "show",
                "click AppReqGrid.onSendBtn", "wait 3", "show", "click FreeCpNode.onClick", "show",
                "click FreeCpNode[1].onClick", "wait 3", "show", "click FreeCpNode[1].onClick", "show");
            string[] shows = output.Split("scene TitleScreen");
            Assert.Contains("LOGIN TO FACEBOOK?", shows[1]);
            Assert.Contains("AppReqNode(Clone)/labelName0: Ann", shows[2]);
            // The second friend's row shows first and last name joined by " | ".
            Assert.Contains("AppReqNode(Clone)/check1Box/labelName1: Bob | Kim", shows[2]);
            Assert.Contains("AppReqNode(Clone)/labelName0: Cy", shows[2]);
            Assert.Contains("RECEIVED 30,000 CP AND 3 DIAMONDS!", shows[3]);
            // The invite paid 30,000 CP and 3 diamonds: 50000 + 30000 = 80000 CP, and 10 + 3 = 13
            // diamonds.
            Assert.Contains("CP 80000, diamonds 13", shows[3]);
            Assert.Contains("ALREADY DONE FOR THE DAY", shows[4]);
            Assert.Contains("RECEIVED 30,000 CP!", shows[5]);
            Assert.Contains("ALREADY DONE FOR THE DAY", shows[6]);
            // The share pays CP only: 80000 + 30000 = 110000, with diamonds still 13.
            Assert.Contains("CP 110000, diamonds 13", shows[6]);
            Assert.Contains("GA event: Social / FacebookInviteReward-canvas", output);
            Assert.DoesNotContain("Exception", cancelled + output);
        }

        [Fact]
        public void AnInviteRepairsAWreckedCarOnceADay()
        {
            OnCanvas();
            // Mission 9 with no keys for 50 seconds, past the 44 its loss row needs, leaves the
            // car wrecked; reopening mission 9 brings up the repair prompt.
            string output = Play("click FacebookHelper.LoginToFacebook", "click CourseSelectHelper.onStartMissionBtn 9", "click CourseSelectHelper.checkTechAvailableThenStartRace",
                "wait 50", "click CourseSelectHelper.onStartMissionBtn 9", "click PromptRepair.Init", "show", "click PromptRepair.onInviteBtn", "click AppReqGrid.onSendBtn",
                "wait 3", "show", "click PromptRepair.Init", "click PromptRepair.onInviteBtn", "show",
                "click FacebookHelper.onInviteButton", "click AppReqGrid.onSendBtn", "wait 3", "show");
            string[] shows = output.Split("scene TitleScreen");
            Assert.Contains("PromptRepair/goFacebook/labelDescr0: OR repair your vehicle for 1", shows[1]);
            Assert.Contains("CAR REPAIRED!", shows[2]);
            // With the car repaired, the repair wait label is gone.
            Assert.DoesNotContain("label_timeRemain", shows[2]);
            Assert.Contains("ALREADY INVITED FRIEND ONCE TODAY, TRY AGAIN TOMORROW!", shows[3]);
            // 55000 is the start's 50000 plus the 5,000 the mission 9 loss pays, so the repairing
            // invite paid no CP.
            Assert.Contains("CP 55000, diamonds 10", shows[3]);
            // A plain invite afterwards pays the invite reward again, not a repair.
            Assert.Contains("RECEIVED 30,000 CP AND 3 DIAMONDS!", shows[4]);
        }

        [Fact]
        public void TweetSignsInWithThePrintedPinAndPaysOnce()
        {
            settings["GAME_PLATFORM"] = "Android";
            // The Func receives the output printed so far and types the PIN found in it; with no
            // match the group is empty and the typed PIN is blank.
            Func<string, string> typePin = printed => "type TwitterHelper.inputPin " + Regex.Match(printed, @"Twitter PIN for \w+: (\d+)").Groups[1].Value;
            // The first tweet tries the wrong PIN "1"; the second uses the printed one.
            string output = Play("click FreeCpNode[2].onClick", "click TwitterHelper.onGetPinBtn", "type TwitterHelper.inputPin 1",
                "click TwitterHelper.onTweenBtn", typePin, "type TwitterHelper.inputText Racing through the city!", "click TwitterHelper.onTweenBtn",
                "wait 3", "show", "click FreeCpNode[2].onClick", "show");
            string[] shows = output.Split("scene TitleScreen");
            Assert.Contains("Failed to initiate twitter", shows[1]);
            Assert.Contains("Tweet successfully.  Reward earned!", shows[2]);
            // 50000 + 30000: the tweet pays 30,000 CP.
            Assert.Contains("CP 80000", shows[2]);
            Assert.Contains("ALREADY DONE FOR THE DAY", shows[3]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void FreeCpCellsStayLockedAtTheNextStartAndHideOnTheDesktop()
        {
            OnCanvas();
            // The share pays on the canvas; the next Play restarts the game to test what was kept.
            Assert.Contains("CP 80000", Play("click FacebookHelper.LoginToFacebook", "click FreeCpNode[1].onClick", "wait 3", "show"));
            string[] shows = Play("click FreeCpNode[1].onClick", "show", "click FreeCpNode.onClick", "show").Split("scene TitleScreen");
            Assert.Contains("ALREADY DONE FOR THE DAY", shows[1]);
            // The invite cell still opens its popup at the next start.
            Assert.Contains("FacebookInvitePopup/title: INVITE FRIENDS", shows[2]);

            // On the Windows desktop no free CP cell is shown at all.
            settings["GAME_PLATFORM"] = "WindowsPlayer";
            Assert.DoesNotContain("FreeCpNode", Play("wait 0.1", "show"));
        }

        [Fact]
        public void ShopAsksEachPlatformsStoreAndGrantsNothingUnpaid()
        {
            settings["GAME_LOG"] = "1";
            // Each platform pairs with the log text its store path prints when nothing is bought.
            foreach (var (platform, path) in new[] { ("Android", "purchase not completed: product 0"), ("WebGLPlayer", "Facebook payment not completed: "),
                ("WindowsPlayer", "Platform Amorgame") })
            {
                settings["GAME_PLATFORM"] = platform;
                // The store's answers are not a player's to give: the host refuses them.
                string output = Play("click InappPurchasePan.onEnter", "click ItemNode.onClick", "wait 3", "click ItemGrid.onPurchaseConfirmed",
                    "click ItemGrid.onItemPurchaseConfirmed 12", "wait 3", "show");
                Assert.Contains("ItemGrid.onItemPurchaseConfirmed is the store's answer", output);
                Assert.Contains("ItemNode(Clone)/label_descr: 100,000 CP", output);
                Assert.Contains(path, output);
                // The balance stays at the start's 50000 CP and 10 diamonds on every platform.
                Assert.Contains("CP 50000, diamonds 10", output);
                Assert.DoesNotContain("Purchase Complete", output);
                Assert.DoesNotContain("Exception", output);
            }
        }

        [Fact]
        public void KongregateStartUpAsksThePageAndItsAnswerTakesTheShopToKongregate()
        {
            settings["GAME_PLATFORM"] = "WebGLPlayer";
            settings["GAME_LOG"] = "1";
            // The Kongregate callback is given its answer as one pipe-joined argument, before the
            // shop opens.
            string output = Play("wait 0.1", "click KongregateHelper.OnKongregateAPILoaded 42|kong_racer|token", "click InappPurchasePan.onEnter",
                "click ItemNode.onClick", "show");
            // At start-up the game asks the page to load the Kongregate API with this script.
            Assert.Contains("page script: if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('Kongregate', 'OnKongregateAPILoaded');};", output);
            Assert.Contains("Platform kongregate", output);
            // After the answer, a purchase goes to Kongregate, fails as not connected, and leaves
            // the balance unchanged.
            Assert.Contains("errorMsg: not connected to kongregate", output);
            Assert.Contains("CP 50000, diamonds 10", output);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
