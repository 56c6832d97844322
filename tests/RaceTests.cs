// R1-R8: races started from the title screen (mission row, single-player pane, start) and played with keys.
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class RaceTests : TestKit
    {
        /// <summary>The mission row's button, the recommended techs when the row offers them, the pane's start, then the race.</summary>
        protected static string[] Race(int mission, bool takeTechs, params string[] then)
        {
            var commands = new[] { "click CourseSelectHelper.onStartMissionBtn " + mission }.ToList();
            if (takeTechs) commands.Add("click PromptTechRecommand.onStartBtn");
            commands.Add("click CourseSelectHelper.checkTechAvailableThenStartRace");
            commands.AddRange(then);
            return commands.ToArray();
        }

        /// <summary>What each `show` printed, in order (without any text before the first).</summary>
        protected static string[] Shows(string output)
        {
            return Regex.Split(output, "^(?=scene )", RegexOptions.Multiline).Where(s => s.StartsWith("scene ")).ToArray();
        }

        /// <summary>The number that follows the text in a show.</summary>
        protected static int Number(string show, string before)
        {
            return int.Parse(Regex.Match(show, Regex.Escape(before) + @"(-?\d+)").Groups[1].Value);
        }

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
            // The rocket (tech 1, key U) found a car of the traffic: one wreck, one rocket less, the meter moved on.
            Assert.Contains("GoalCounter/label: 1", s[3]);
            Assert.Contains("MissionMeter/label: CARS WRECK 1%", s[3]);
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
    }
}
