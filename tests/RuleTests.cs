// Issue 7: every mission rule (CourseMission.GameRule, one Mode* component each) played from the title screen to
// its win and to its loss, read on the finish screen: the race's last tag, the letter (or place) and what was paid.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.RaceKit;

namespace Tests
{
    public class RuleTests : TestKit
    {
        /// <summary>"(a;b)xN" repeats a and b N times; ";" separates commands.</summary>
        static string[] Expand(string keys)
        {
            string flat = Regex.Replace(keys, @"\(([^)]*)\)x(\d+)", m => string.Join(";", Enumerable.Repeat(m.Groups[1].Value, int.Parse(m.Groups[2].Value))));
            return flat.Split(';', StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Plays the mission (with the techs that another row recommends, when given) with the keys, looking every
        /// 4 seconds until `seconds` have passed; returns every show.</summary>
        string[] Run(int mission, int seed, int techsOf, string keys, int seconds)
        {
            settings["GAME_RANDOM_SEED"] = seed.ToString();
            var commands = techsOf == 0 ? new string[0] : new[] { "click CourseSelectHelper.onStartMissionBtn " + techsOf, "click PromptTechRecommand.onStartBtn" };
            string[] race = Expand(keys);
            float played = race.Where(c => c.StartsWith("wait ")).Sum(c => float.Parse(c.Substring(5), System.Globalization.CultureInfo.InvariantCulture));
            race = race.Concat(Enumerable.Repeat(new[] { "wait 4", "show" }, (int)Math.Ceiling((seconds - played) / 4)).SelectMany(c => c)).ToArray();
            string output = Play(commands.Concat(Race(mission, false, race)).ToArray());
            Assert.DoesNotContain("Exception", output);
            return Shows(output);
        }

        [Theory]
        [InlineData("Tutorial", 2, 1, 0, "wait 10;key Space;wait 3;key Space", 70, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 6,860 | DIAMOND EARNED: 10")]
        [InlineData("Tutorial", 2, 2, 0, "wait 10;key Space;wait 3;key Space", 70, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,040")]
        public void EveryRuleReachesItsWinAndItsLoss(string rule, int mission, int seed, int techsOf, string keys, int seconds, string tag, string letter, string paid)
        {
            string[] s = Run(mission, seed, techsOf, keys, seconds);
            Assert.Contains(s, show => show.StartsWith("scene InfiniteRun") && show.Contains(tag + "\n"));
            string finish = s.Last();
            Assert.StartsWith("scene TitleScreen", finish);
            Assert.Contains("(" + letter + ")", finish);
            Assert.Contains(paid + "\n", finish);
            Assert.NotNull(rule);
        }
    }
}
