// Races started from the title screen (mission row, single-player pane, start) and played with keys.
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.RaceKit;

namespace Tests
{
    /// <summary>Starting a race from the title screen and reading what `show` printed.</summary>
    public static class RaceKit
    {
        /// <summary>The techs that a mission row recommends, taken from its prompt.</summary>
        public static string[] Recommended(int mission)
        {
            return new[] { "click CourseSelectHelper.onStartMissionBtn " + mission, "click PromptTechRecommand.onStartBtn" };
        }

        /// <summary>The mission row's button, the recommended techs when the row offers them, the pane's start, then the race.</summary>
        public static string[] Race(int mission, bool takeTechs, params string[] then)
        {
            var commands = (takeTechs ? Recommended(mission) : new[] { "click CourseSelectHelper.onStartMissionBtn " + mission }).ToList();
            commands.Add("click CourseSelectHelper.checkTechAvailableThenStartRace");
            commands.AddRange(then);
            return commands.ToArray();
        }

        /// <summary>What each `show` printed, in order (without any text before the first).</summary>
        public static string[] Shows(string output)
        {
            return Regex.Split(output, "^(?=scene )", RegexOptions.Multiline).Where(s => s.StartsWith("scene ")).ToArray();
        }

        /// <summary>The number that follows the text in a show (0 when the text is not shown).</summary>
        public static int Number(string show, string before)
        {
            Match m = Regex.Match(show, Regex.Escape(before) + @"(-?\d+)");
            return m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }
    }

    public class RaceTests : TestKit
    {
        [Fact]
        public void R1_TheRaceStartsAfterTheCountdownWithTrafficAndTheHud()
        {
            string output = Play(Race(6, false, "wait 1", "show", "wait 2.5", "show", "wait 2", "show", "wait 8", "key U", "wait 2", "show"));
            string[] s = Shows(output);
            Assert.Contains("errorMsg: WRECK 80 CARS TO COMPLETE THIS MISSION!", s[0]);
            Assert.Contains("CountdownTimer/mTimeLabel: 00:55:00", s[0]);
            Assert.Contains("(red)", s[1]);
            Assert.Contains("(green)", s[2]);
            foreach (string standing in s.Take(3)) Assert.Contains("DistanceTracker/label: 0\n", standing);
            Assert.True(Number(s[3], "mSpeedLabel: ") > 40 && Number(s[3], "DistanceTracker/label: ") > 100);
            Assert.Matches(@"on the road: .*car 1\d", s[3]);
            // The rocket (tech 1, key U) found cars of the traffic: wrecks, one rocket less, the meter moved on.
            Assert.True(Number(s[3], "GoalCounter/label: ") > 0);
            Assert.True(Number(s[3], "MissionMeter/label: CARS WRECK ") > 0);
            Assert.Contains("TechButton0/fillBar: (tech) 50%", s[3]);
            Assert.Matches(@"CarHP/fillBar: \(hp\) \d+%", s[3]);
            Assert.True(Number(s[3], "TrackMeter/playerSprite: (player) 100% at 0,") > -210);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void R2_KeysChangeLanesAndFireNitroAndCharge()
        {
            string output = Play(Race(6, false, "wait 8", "key A", "wait 1", "show", "hold D", "wait 1.5", "release D", "wait 1", "show",
                "key Space", "wait 1", "show", "key K", "wait 0.5", "show"));
            string[] s = Shows(output);
            Assert.Contains("TrackMeter/playerSprite: (player) 100% at -20,", s[0]);
            Assert.Contains("TrackMeter/playerSprite: (player) 100% at 40,", s[1]);
            Assert.Contains("NitroBar: 81%", s[2]);
            Assert.True(Number(s[2], "mSpeedLabel: ") > Number(s[1], "mSpeedLabel: ") + 20);
            Assert.Contains("ChargeWeapon/iconFill: (charge) 10%", s[3]);
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>The techs that a mission row recommends (its prompt), then a race of mission 15 with them, left by the pause menu.</summary>
        static string[] WithTechs(int recommending, params string[] race)
        {
            var commands = Recommended(recommending).ToList();
            commands.AddRange(Race(15, false, race));
            commands.AddRange(new[] { "key Escape", "click PauseMenuButton.onQuitBtn" });
            return commands.ToArray();
        }

        [Fact]
        public void R3_EachTechSpendsItsStockAfterTheStartCooldown()
        {
            string output = Play(WithTechs(75, "wait 8", "key U", "wait 5", "show", "key U", "wait 0.2", "key U", "key I", "wait 1", "show")
                .Concat(WithTechs(56, "wait 14", "show", "key U", "wait 1", "show", "key I", "wait 2", "show"))
                .Concat(WithTechs(70, "wait 13", "show", "key U", "wait 1", "show", "key I", "wait 2", "show", "key L", "show")).ToArray());
            string[] s = Shows(output);
            // Shield (U) and main gun (I): no tech in the first seconds; a shield that is up is not raised again.
            Assert.Contains("TechButton0/fillBar: (tech) 67%", s[0]);
            Assert.Contains("TechButton0/fillBar: (tech) 50%", s[1]);
            Assert.Contains("TechButton1/fill_extra: (tech+) 67%", s[0]);
            Assert.Contains("TechButton1/fill_extra: (tech+) 50%", s[1]);
            // Shockwave (U) wrecks the cars around; back gun (I).
            Assert.Contains("TechButton0/fill_extra: (tech+) 17%", s[3]);
            Assert.True(Number(s[3], "GoalCounter/label: ") > Number(s[2], "GoalCounter/label: "));
            Assert.Contains("TechButton1/fill_extra: (tech+) 33%", s[3]);
            Assert.Contains("TechButton1/fill_extra: (tech+) 17%", s[4]);
            // Turbo (U) speeds up; rocket (I) wrecks a car; repair (L) brings the hit points back and uses a kit.
            Assert.Contains("TechButton0/fillBar: (tech) 33%", s[6]);
            Assert.True(Number(s[6], "mSpeedLabel: ") > Number(s[5], "mSpeedLabel: ") + 15);
            Assert.Contains("TechButton1/fillBar: (tech) 50%", s[7]);
            Assert.True(Number(s[7], "GoalCounter/label: ") > Number(s[6], "GoalCounter/label: "));
            Assert.DoesNotContain("CarHP/fillBar: (hp) 100%", s[7]);
            Assert.Contains("CarHP/fillBar: (hp) 100%", s[8]);
            Assert.Contains("RepairKitCounter/labelCount: 9", s[8]);
            Assert.Contains("TechButton3/fillBar: (tech) 67%", s[8]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void R4_HazardsWreckTheCarTheRevivePanelBringsItBackAndTheRuleEndsTheRun()
        {
            // Survival (the course screen's endless run): traffic, police, spikes, mines and roadblocks wear the car down.
            string output = Play("click CourseSelectHelper.onCourseSelected", "click CourseSelectHelper.checkTechAvailableThenStartRace",
                "wait 30", "show", "wait 15", "show", "click RevivePanel.onReviveBtn", "wait 1", "show", "wait 64", "show",
                "click RevivePanel.onCancelBtn", "wait 4", "click RevivePanel.onCancelBtn", "wait 8", "show");
            string[] s = Shows(output);
            Assert.True(Number(s[0], "CarHP/fillBar: (hp) ") < 100);
            Assert.Matches("on the road: .*(spike|mine|CarBlock)", s[0]);
            Assert.Contains("WreckTag/labelMain: WRECKED\n", s[1]);
            Assert.Contains("RevivePanel/labelTitle: SPEND 10 DIAMONDS TO REVIVE?", s[1]);
            Assert.Contains("CarHP/fillBar: (hp) 0%", s[1]);
            Assert.Contains("CarHP/fillBar: (hp) 100%", s[2]);
            Assert.Contains("CP 50000, diamonds 0", s[2]);
            Assert.Contains("FinishTag/labelMain: TIME UP", s[3]);
            Assert.Contains("RevivePanel/labelTitle: SPEND 20 DIAMONDS TO REVIVE?", s[3]);
            // Cancelled: the rule ends the run (a survival run always counts), and the finish screen pays by distance.
            Assert.Contains("scene TitleScreen", s[4]);
            Assert.Contains("listRankLetters4: (rank4)", s[4]);
            Assert.True(Number(s[4], "CP ") > 54000);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void R4_AnInvincibleCarRunsOverASpikeOnNitro()
        {
            // Mission 6: a police car has laid a spike in the player's lane; B makes the car invincible, Space fires nitro.
            string output = Play(Race(6, false, "wait 25", "show", "key B", "key Space", "wait 1", "show"));
            string[] s = Shows(output);
            Assert.Contains("spike 2 (2,-192 0,+35)", s[0]);
            Assert.Contains("spike 1 (2,-235)", s[1]);
            Assert.Contains("NitroBar: 81%", s[1]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void R5_PoliceHelicopterRoadblocksAndPickupsRaiseTheMayhem()
        {
            // Mission 6 starts at heat 2. The car takes lane 6 (a repair kit), then lane 3: a bomb, then ammo.
            string output = Play(Race(6, false, "wait 10", "key D", "wait 0.5", "key D", "wait 4", "key A", "wait 10", "show", "wait 9", "show",
                "wait 10", "show", "wait 30", "show"));
            string[] s = Shows(output);
            Assert.Contains("HeatDisplay/label: 2", s[0]);
            Assert.Matches(@"on the road: .*Enemy 1 .*police 1 .*spike", s[0]);
            // The bomb wrecked the traffic, the police and the helicopter: a combo of 15 (level C) and heat.
            Assert.Contains("GoalCounter/label: 16", s[1]);
            Assert.Contains("ComboDisplay/labelCombo: 15 COMBO", s[1]);
            Assert.Contains("ComboDisplay/labelLevel: C", s[1]);
            Assert.Contains("HeatDisplay/fill: (heat) 50%", s[1]);
            Assert.DoesNotMatch("police|Enemy", s[1].Substring(s[1].IndexOf("on the road")));
            Assert.Contains("CarBlock 3", s[1]);
            // Ammo: one more rocket (tech 1) and two more rounds of the back gun (tech 2).
            Assert.Contains("TechButton0/fillBar: (tech) 100%", s[2]);
            Assert.Contains("TechButton1/fill_extra: (tech+) 67%", s[2]);
            // The mayhem counted on the finish screen: 17 cars, 2 police cars, the helicopter, the combo bonus.
            Assert.Contains("SinglePlayerFinish/Mayham/labelCar: 340CP", s[3]);
            Assert.Contains("SinglePlayerFinish/Mayham/labelPolice: 1,000CP", s[3]);
            Assert.Contains("SinglePlayerFinish/Mayham/labelHeli: 1,000CP", s[3]);
            Assert.Contains("CP 57340, diamonds 10", s[3]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void R6_RivalsRaceUseTheirTechsAndRetire()
        {
            // Elimination 2: three rivals; the last car at each checkpoint retires. Nitro, shockwave and rockets again and again.
            settings["GAME_RANDOM_SEED"] = "5";
            settings["GAME_LOG"] = "1";
            var race = new[] { "wait 11" }.Concat(Enumerable.Repeat(new[] { "key Space", "wait 0.7", "key U", "wait 0.7", "key I", "wait 0.6" }, 20).SelectMany(k => k));
            string output = Play(Race(88, true, race.Take(31).Append("show").Concat(race.Skip(31)).Append("show").ToArray()));
            string[] s = Shows(output);
            Assert.Matches(@"tag1/labelUsername: \w+", s[0]);
            Assert.Matches(@"tag3/labelUsername: \w+", s[0]);
            Assert.Contains("on the road: Player 4", s[0]);
            Assert.Matches(@"tag\d/fillContent: \(hp\) [1-9]\d%", s[0]);
            Assert.Contains("repair pack left", output);
            Assert.Contains("KillPlayer/labelMain: One of the rival retired.", s[1]);
            Assert.True(Number(s[1], "DistanceTracker/label: ") > 2000);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void R8_TheFinishScreenPaysPostsTheScoreAndTheCountersAreKept()
        {
            // A registered player reaches 175 MPH on nitro (Speed Racer 2): the mission is won.
            StartServer();
            settings["GAME_LOG"] = "1";
            string[] race = Race(20, false, "wait 9", "key Space", "wait 3", "show", "wait 12", "show");
            string output = Register("speedy", race);
            string[] s = Shows(output).Where(x => x.Contains("FINISHED") || x.Contains("SinglePlayerFinish")).ToArray();
            Assert.Contains("FinishTag/labelMain: FINISHED!!!", s[0]);
            Assert.Contains("MissionMeter/label: REACH SPEED 100%", s[0]);
            // Back on the title screen: the prize (15,000 CP) and the combo bonus paid, the records, the online rank.
            Assert.Contains("SinglePlayerFinish/labelTotalCPEarned: CP EARNED: 20,000", s[1]);
            int purse = Number(s[1], "\nCP ");
            Assert.Matches(@"RecordPane/bestRecord: [1-9]\d+ M", s[1]);
            Assert.Contains("listRankLetters0: (rank0)", s[1]);
            Assert.Contains("SinglePlayerFinish/labelDailyRank: ONLINE MAYHAM RANK: 1", s[1]);
            Assert.Contains("race complete 1", output);
            // The next start finds the saved counters and adds this race to them.
            string again = Play(race);
            Assert.Contains("race complete 2", again);
            Assert.Contains("CP " + (purse + 20000), again);
            Assert.DoesNotContain("Exception", output + again);
        }
    }
}
