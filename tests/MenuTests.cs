// The title screen's menus: course and mission select, car select, tech loadout and the refill prompt, tech shop,
// promo code, garage and the repair timer, achievements, the quit dialogue.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test drives the title screen with Play's typed commands and checks the printed shows;
    /// the numbers rest on a fresh save of 50000 CP and 10 diamonds, as the shop and TP tests below
    /// work out.
    /// </summary>
    public class MenuTests : TestKit
    {
        /// <summary>
        /// Verifying this code adds 200000 CP and 10 diamonds: the promo test below goes from 50000
        /// and 10 to 250000 and 20.
        /// </summary>
        const string Promo = "type PromptPromo.input konarha";
        /// <summary>The promo code's CP, then car 1 bought in the garage.</summary>
        static readonly string[] BuyCar1 = { Promo, "click PromptPromo.onVerifyBtn", "wait 3", "click GarageManager.onEnter", "click StatsPanel.onRightButtonClick",
            "click StatsPanel.onUnlockCP", "click UnlockCarPrompt.onButtonYesClick", "wait 2", "click GarageManager.onExit" };

        [Fact]
        public void MissionSelectListsATiersMissionsRefusesALockedTierAndLoadsTheRace()
        {
            // Tier 1's missions are done: tier 2 unlocks (its prompt shows its stars), tier 3 stays locked.
            foreach (int mission in CourseMission.diff1) PlayerPrefs.SetInt(CourseMission.KEY_MISSION_COMPLESION + mission, 1);
            // Locked category 3 is clicked first, so the first show holds its refusal; categories
            // 2 and 1 are then listed, and mission 0 is started and shown on the loading screen
            // and again a second later.
            string output = Play("click CourseSelectHelper.onEnter", "click DifficultySelect.onEnter", "click MissionCategory3.onCategoryClick", "show",
                "click MissionCategory2.onCategoryClick", "wait 1", "show", "click MissionCategory1.onCategoryClick", "wait 1", "show",
                "click CourseSelectHelper.onStartMissionBtn 0", "click SinglePlayerPane.onStartButton", "show", "wait 1", "show");
            // With the newline in the marker the first show stays in element 0, and each later
            // element starts with its scene's name, which the StartsWith check on shows[4] reads.
            string[] shows = output.Split("\nscene ");
            Assert.Contains("DIFFICULTY LOCKED!", shows[0]);
            Assert.Contains("PromptDifficulty/labelStars: {S}{S}", shows[0]);
            Assert.Contains("MissionNode(Clone)/label_name: Challenge: Last Man Standing 1", shows[1]);
            Assert.Contains("MissionNode(Clone)/label_reward: 15,000CP", shows[1]);
            // A tutorial done in the save offers its smaller repeat reward.
            Assert.Matches(@"label_name: Tutorial 1: Get Started\n.*\n.*label_reward: 2,500CP\n", shows[2]);
            // Any tip passes as long as it starts with a capital letter.
            Assert.Matches("LoadingScreen/LoadingTip: [A-Z]", shows[3]);
            Assert.StartsWith("InfiniteRun", shows[4]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AMissionStartedAfterBackingOutOfFreePvpLoadsThatMission()
        {
            StartServer();
            // After registering, free PvP is entered, the single-player pane is left, and mission
            // 5 is started instead.
            string output = Register("pvp_quitter", "click CourseSelectHelper.onPVPCourseBtn", "click CourseSelectHelper.onLoadPvp",
                "click SinglePlayerPane.onSinglePlayerExit", "click CourseSelectHelper.onStartMissionBtn 5",
                "click CourseSelectHelper.checkTechAvailableThenStartRace", "wait 2", "show");
            // Mission 5's goal text shows that the race that loaded is mission 5, and the missing
            // room text shows that no join was left running.
            Assert.Contains("errorMsg: WRECK 20 CARS TO COMPLETE THIS MISSION!", output);
            Assert.DoesNotContain("JOINING ROOM", output);

            // Backing out of the room's 20 s wait: the room's rules no longer run, so the mission is not swapped for the lone player's 61.
            output = Play("click CourseSelectHelper.onPVPCourseBtn", "click CourseSelectHelper.onLoadPvp", "click CourseSelectHelper.checkTechAvailableThenStartRace",
                "wait 19.8", "click LoadingScreen.onBackBtn", "click CourseSelectHelper.onStartMissionBtn 5", "click CourseSelectHelper.checkTechAvailableThenStartRace",
                "wait 2", "show");
            Assert.Contains("errorMsg: WRECK 20 CARS TO COMPLETE THIS MISSION!", output);
        }

        [Fact]
        public void TechLoadoutTakesAPickedTechThenTheRecommendedOnes()
        {
            // Tech 3 is picked for slot 1 of mission 5 and the menu is reopened to show it kept;
            // then mission 70's recommendation prompt starts, which fills slot 1 with tech 0 and
            // slot 2 with tech 2.
            string output = Play("click CourseSelectHelper.onStartMissionBtn 5", "click AssultTechMenu.onEnterTech0", "click TechBtn3.onBtnClick",
                "click AssultTechMenu.onExit", "click AssultTechMenu.onEnterTech0", "show", "click AssultTechMenu.onExit", "click SinglePlayerPane.onSinglePlayerExit",
                "click CourseSelectHelper.onStartMissionBtn 70", "click PromptTechRecommand.onStartBtn", "click AssultTechMenu.onEnterTech0", "show");
            // Element 0 is the text before the first show, so shows[1] and shows[2] are the two
            // menus.
            string[] shows = output.Split("scene TitleScreen");
            Assert.Contains("TechBtn3/slotLabel: SLOT 1", shows[1]);
            Assert.Contains("TechBtn3/label_techName: SHIELD", shows[1]);
            Assert.Contains("TechBtn0/slotLabel: SLOT 1", shows[2]);
            Assert.Contains("TechBtn2/slotLabel: SLOT 2", shows[2]);
        }

        [Fact]
        public void TechShopSpendsCpAndRefusesTheRadarWithoutDiamonds()
        {
            // ShopBtn2's item costs 2,000CP; the radar, asked for next, needs diamonds and is
            // refused, so only CP changes.
            string output = Play("click ShopMenu.onEnterShop", "click ShopBtn2.onBtnClick", "click ShopBtn2.onBtnClick", "click ShopMenu.onBuyBtnClick", "show",
                "click ShopMenu.onPurchaseConfirmed", "click ShopMenu.onAttemptRadarPurchage", "click ShopMenu.onPurchaseRadarYesBtn", "show");
            string[] shows = output.Split("scene TitleScreen");
            Assert.Contains("purchaseConfirmDialogue/labelTitle: CONFIRM PURCHASE:  | 2,000CP", shows[1]);
            Assert.Contains("ShopMenu/ShopBtn2/text: 12", shows[2]);
            Assert.Contains("Not enough diamond to purchase this item.", shows[2]);
            // 50000 minus 2000 is 48000, and the 10 diamonds stay as they were after the refused
            // radar.
            Assert.Contains("CP 48000, diamonds 10", shows[2]);
            // A second Play still shows 48000, so the purchase outlasts the first run.
            Assert.Contains("CP 48000", Play("show"));
        }

        [Fact]
        public void RefillPromptChargesForATechUsedUpInARace()
        {
            // Tech 4 goes into slot 1 for mission 5; in the race U is pressed three times, 3 s
            // apart, before quitting through the pause menu; starting mission 6 then asks to
            // refill the used tech.
            string output = Play("click CourseSelectHelper.onStartMissionBtn 5", "click AssultTechMenu.onEnterTech0", "click TechBtn4.onBtnClick",
                "click AssultTechMenu.onExit", "click CourseSelectHelper.checkTechAvailableThenStartRace", "wait 8", "key U", "wait 3", "key U", "wait 3",
                "key U", "wait 3", "key Escape", "click PauseMenuButton.onQuitBtn", "wait 1", "click CourseSelectHelper.onStartMissionBtn 6",
                "click CourseSelectHelper.checkTechAvailableThenStartRace", "show", "click PromptTechSell.onStartBtn", "wait 1", "show");
            string[] shows = output.Split("\nscene ");
            Assert.Contains("PromptTechSell/labelDescr: SPEND 400 CP TO REFILL AND START THE GAME?", shows[0]);
            Assert.StartsWith("InfiniteRun", shows[1]);
            // 50000 less the 400 CP refill gives 49600.
            Assert.Contains("CP 49600", shows[1]);
        }

        [Fact]
        public void CarSelectShowsEachCarsRepairTimerAndDiamondsRepairTheWreckedOne()
        {
            // After car 1 is bought, mission 9 is raced for 50 s; the car pane is shown three
            // times with a move right between them, and the second move comes back to the wrecked
            // car, whose repair is then paid.
            string output = Play(BuyCar1.Concat(new[] { "click CourseSelectHelper.onStartMissionBtn 9", "click CourseSelectHelper.checkTechAvailableThenStartRace", "wait 50",
                "click CourseSelectHelper.onStartMissionBtn 9", "wait 2", "show", "click SinglePlayerPane.onRightArrow", "wait 1", "show",
                "click SinglePlayerPane.onRightArrow", "wait 1", "click PromptRepair.Init", "show", "click PromptRepair.onRepairBtn", "wait 1", "show" }).ToArray());
            string[] shows = output.Split("scene TitleScreen");
            // The prefix matches anything from 9:50 to 9:59, leaving room for the seconds the
            // commands take.
            Assert.Contains("repairUIs/label_timeRemain: 00:09:5", shows[1]); // car 0 (ten minutes) was wrecked; car 1 runs
            Assert.DoesNotContain("label_timeRemain", shows[2]);
            Assert.Contains("repairUIs/label_timeRemain: 00:09:5", shows[3]);
            Assert.Contains("PromptRepair/goNormal/labelDescr1: Repair your vehicle instantly for 1", shows[3]);
            Assert.DoesNotContain("label_timeRemain", shows[4]);
            // The car's 60,000CP leaves 190000 of the promo's 250000; the shown 195000 is 5000
            // more, and one diamond of the 20 went on the repair.
            Assert.Contains("CP 195000, diamonds 19", shows[4]);
            Assert.Contains("CP 195000, diamonds 19", Play("show")); // the diamond stays paid at the next start
        }

        [Fact]
        public void PromoCodePaysOnceAndAWrongOneIsRefused()
        {
            // A made-up code is refused first; the real one then takes 50000 CP and 10 diamonds to
            // 250000 and 20.
            string output = Play("type PromptPromo.input nothing", "click PromptPromo.onVerifyBtn", "show", Promo, "click PromptPromo.onVerifyBtn", "wait 3", "show");
            Assert.Contains("INCORRECT PROMO CODE!", output);
            Assert.Contains("CP 250000, diamonds 20", output);
            // In a second Play the same code is refused as used, so it pays once.
            Assert.Contains("PROMOCODE HAS BEEN USED.", Play("click PromptPromo.onEnter", Promo, "click PromptPromo.onVerifyBtn", "show"));
        }

        [Fact]
        public void GarageUnlocksACarWhenCpSufficesAndTunesIt()
        {
            // With 50000 CP the 60,000CP unlock of car 1 is refused; after the promo it goes
            // through, and two tune steps are bought.
            string output = Play("click GarageManager.onEnter", "click StatsPanel.onRightButtonClick", "click StatsPanel.onUnlockCP", "show",
                Promo, "click PromptPromo.onVerifyBtn", "wait 3", "click StatsPanel.onUnlockCP", "wait 0.5", "show", "click UnlockCarPrompt.onButtonYesClick", "wait 2",
                "click TuneMenu.onEnter", "click StateGauge0.onPlusBtnPress", "click StateGauge0.onPlusBtnPress", "click TuneMenu.onUpgradeButtonClick",
                "click UpgradePropt.onButtonYesClick", "wait 2", "show");
            string[] shows = output.Split("scene TitleScreen");
            Assert.Contains("noCpPromptPan/labelTitle: NOT ENOUGH CP, GET MORE?", shows[1]);
            Assert.Contains("StatsPanel/AbilityDisplay/labelTitle: SLIPSTREAM", shows[1]);
            Assert.Contains("UnlockCarPrompt/labelCost: 60,000CP", shows[2]);
            Assert.Contains("StatsPanel/tpLabel: TP:8", shows[3]);
            // 250000 less 60000 for the car leaves 190000, and the two tune steps take 80000 more,
            // down to 110000.
            Assert.Contains("CP 110000", shows[3]);
        }
    
        [Fact]
        public void GarageReturnsToThePaneItWasEnteredFrom()
        {
            // Entered from the difficulty pane, the garage's exit returns to course select, whose
            // title is shown; entered from the multiplayer invite pane, it returns elsewhere.
            string output = Play("click GarageManager.onEtnerDiff", "click GarageManager.onExit", "show", "click CourseSelectHelper.onExit",
                "click MultiplayerPan.onEnterCarSelectInvite", "click GarageManager.onEtnerMultiInvite", "click GarageManager.onExit", "show");
            string[] shows = output.Split("scene TitleScreen");
            Assert.Contains("CourseSelectHelper/labelCourseTitle: MISSIONS", shows[1]);
            Assert.DoesNotContain("CourseSelectHelper", shows[2]);
        }

        [Fact]
        public void SwitchingCarInTheTuneMenuDropsThePendingCost()
        {
            string output = Play("click GarageManager.onEnter", "click TuneMenu.onEnter", "click StateGauge0.onPlusBtnPress", "click StatsPanel.onRightButtonClick",
                "click StatsPanel.onLeftButtonClick", "click StateGauge0.onPlusBtnPress", "click TuneMenu.onUpgradeButtonClick", "show");
            // One step on car 0 costs 40,000CP; had the step taken before the switch still
            // counted, the two steps would cost more than the 50000 held and the not-enough-CP
            // text would show.
            Assert.Contains("UpgradePropt/labelCost: 40,000CP", output);
            Assert.DoesNotContain("NOT ENOUGH CP", output);
        }

        [Fact]
        public void TpExpansionTakesDiamondsAndRefusesWhenShort()
        {
            // Two steps up cost 20 diamonds, more than the 10 held, so the no-diamond dialogue
            // shows; one step down makes it 10, which is paid and leaves 0.
            string output = Play("click GarageManager.onEnter", "click TpExpansionPan.onEnter", "click TpExpansionPan.onTpUpBtn", "click TpExpansionPan.onTpUpBtn",
                "click TpExpansionPan.onTpConfirmedBtn", "show", "click TpExpansionPan.onTpDownBtn", "click TpExpansionPan.onTpConfirmedBtn", "show");
            string[] shows = output.Split("scene TitleScreen");
            Assert.Contains("TpExpansionPan/label_diamondCost: DIAMOND COST:   20", shows[1]);
            Assert.Contains("TpExpansionPan/noDiamondDialogue/labelTitle: noDiamondDialogue", shows[1]);
            Assert.Contains("CP 50000, diamonds 0", shows[2]);
        }

        [Fact]
        public void AchievementOfABoughtCarPaysOnce()
        {
            // After car 1 is bought, achievement 10's reward is claimed twice, each claim followed
            // by a show.
            string output = Play(BuyCar1.Concat(new[] { "click CourseSelectHelper.onStartMissionBtn 5", "wait 2", "click MissionContainer[10].receiveCP", "wait 3", "show",
                "click MissionContainer[10].receiveCP", "wait 3", "show" }).ToArray());
            string[] shows = output.Split("scene TitleScreen");
            Assert.Contains("label_descr: BUY A NEW CAR\nSinglePlayerPane/MissionGrid/grid/MissionContainer(Clone)/label_reward: RECEIVED", shows[1]);
            // 190000 after the car plus a 20000 reward gives 210000; the second claim leaves it
            // there.
            Assert.Contains("CP 210000", shows[1]);
            Assert.Contains("CP 210000", shows[2]);
        }

        [Fact]
        public void EscapeAsksBeforeQuitting()
        {
            string output = Play("key Escape", "show", "click PanelEnter.onQuitGame", "show");
            Assert.Contains("PanelEnter/quitDialogue/labelTitle: quitDialogue", output);
            // Split gives two pieces, the text before the first show and that show, so nothing was
            // printed for the second show.
            Assert.Equal(2, output.Split("scene TitleScreen").Length); // the program ended before the second show
        }
    }
}
