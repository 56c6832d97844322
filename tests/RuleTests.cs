// Every mission rule (CourseMission.GameRule, one Mode* component each) played from the title screen to
// its win and to its loss, read on the finish screen: the race's last tag, the letter (or place) and what was paid.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.RaceKit;

namespace Tests
{
    /// <summary>
    /// Each InlineData row plays one rule to one outcome: every rule has a win row, whose letter is
    /// rank0, and a loss row, whose letter is rank5 (rank4 for pve).
    /// </summary>
    public class RuleTests : TestKit
    {
        /// <summary>"(a;b)xN" repeats a and b N times; ";" separates commands.</summary>
        static string[] Expand(string keys)
        {
            // The pattern allows no ")" inside the group, so groups cannot nest. Example: "wait
            // 6.5;(key B;wait 4.5)x2" becomes "wait 6.5;key B;wait 4.5;key B;wait 4.5".
            string flat = Regex.Replace(keys, @"\(([^)]*)\)x(\d+)", m => string.Join(";", Enumerable.Repeat(m.Groups[1].Value, int.Parse(m.Groups[2].Value))));
            // RemoveEmptyEntries turns a loss row's empty keys into no commands at all, instead of
            // a single empty command.
            return flat.Split(';', StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Plays the mission (with the techs that another row recommends, when given) with the keys, looking every
        /// 4 seconds until `seconds` have passed; returns every show.</summary>
        string[] Run(int mission, int seed, int techsOf, string keys, int seconds)
        {
            // The seed goes into settings before Play, so it reaches the game for this row's run.
            settings["GAME_RANDOM_SEED"] = seed.ToString();
            // techsOf 0 plays with no tech commands; any other value takes the recommended techs
            // of that mission row.
            var commands = techsOf == 0 ? new string[0] : Recommended(techsOf);
            // A show after every wait records the race at each point the keys pause, so the tag
            // check below can find the tag mid-race.
            string[] race = Expand(keys).SelectMany(c => c.StartsWith("wait ") ? new[] { c, "show" } : new[] { c }).ToArray();
            // Invariant culture makes "6.5" parse the same on any machine locale. Example: "wait
            // 10;key Space;wait 3;key Space" sums to 13.
            float played = race.Where(c => c.StartsWith("wait ")).Sum(c => float.Parse(c.Substring(5), System.Globalization.CultureInfo.InvariantCulture));
            // Pads with 4-second wait-and-show pairs until `seconds` are covered. Tutorial win:
            // (73 − 13) / 4 = 15 pairs, 60 more seconds. Math.Max keeps the count at 0 when the
            // keys already play longer, since Enumerable.Repeat throws on a negative count.
            race = race.Concat(Enumerable.Repeat(new[] { "wait 4", "show" }, Math.Max(0, (int)Math.Ceiling((seconds - played) / 4))).SelectMany(c => c)).ToArray();
            // Survival is the course screen's endless run; pve is what free PVP plays when no one joins a registered player's
            // room in 20 seconds; the other rules are mission rows.
            if (mission == 61) { StartServer(); Register("pve_racer"); }
            // Survival (44) starts from the course screen; pve (61) goes through the PVP buttons
            // and waits 25 seconds, past the 20 in which no one joins, before its keys; every
            // other mission starts through Race.
            string[] start = mission == 44 ? new[] { "click CourseSelectHelper.onCourseSelected", "click CourseSelectHelper.checkTechAvailableThenStartRace" }.Concat(race).ToArray()
                : mission == 61 ? new[] { "click CourseSelectHelper.onPVPCourseBtn", "click CourseSelectHelper.onLoadPvp", "click CourseSelectHelper.checkTechAvailableThenStartRace", "wait 25" }.Concat(race).ToArray()
                : Race(mission, false, race);
            // Tech commands come first, so the techs are set before the race starts.
            string output = Play(commands.Concat(start).ToArray());
            Assert.DoesNotContain("Exception", output);
            // The caller reads the pieces Shows cuts from the output.
            return Shows(output);
        }

        /// <summary>
        /// Columns: rule, mission row, random seed, row whose techs to use (0 for none), keys,
        /// seconds to play, tag seen mid-race, letter on the finish screen, amount paid. Both
        /// SmoothSailing rows share mission 43 and seed 1; only their keys and seconds differ.
        /// </summary>
        [Theory]
        [InlineData("Tutorial", 2, 1, 0, "wait 10;key Space;wait 3;key Space", 73, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 6,860 | DIAMOND EARNED: 10")]
        [InlineData("Tutorial", 2, 2, 0, "wait 10;key Space;wait 3;key Space", 61, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,040")]
        [InlineData("DestroyCar", 6, 1, 0, "wait 6.5;(key B;wait 4.5)x25", 128, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 32,600")]
        [InlineData("DestroyCar", 9, 1, 0, "", 44, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,000")]
        [InlineData("AchieveCombo", 11, 1, 80, "wait 12;(key U;wait 1;key I;wait 1)x4", 28, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 32,220")]
        [InlineData("AchieveCombo", 13, 1, 0, "", 44, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,000")]
        [InlineData("TimeAttack", 14, 1, 0, "wait 6.5;(key B;wait 4.5)x6", 42, "WreckTag/labelMain: FINISH!!!", "rank0", "CP EARNED: 13,280")]
        [InlineData("TimeAttack", 17, 1, 0, "", 48, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,000")]
        [InlineData("ReachSpeed", 20, 1, 0, "wait 9;key Space", 25, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 20,000")]
        [InlineData("ReachSpeed", 23, 1, 0, "", 44, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,000")]
        [InlineData("RocketMastery", 24, 3, 0, "wait 12;(key U;wait 3)x4", 36, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 20,260")]
        [InlineData("RocketMastery", 27, 1, 0, "", 44, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,000")]
        [InlineData("ShockwaveMastery", 28, 1, 80, "wait 19;(key U;wait 1.5)x8", 35, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 21,600")]
        [InlineData("ShockwaveMastery", 30, 1, 0, "", 44, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,000")]
        [InlineData("ShieldMastery", 31, 2, 75, "wait 14;(key U;wait 3)x4", 34, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 18,040")]
        [InlineData("ShieldMastery", 33, 1, 0, "", 44, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,000")]
        [InlineData("BackgunMastery", 34, 8, 0, "wait 11.6;key D;wait 0.2;key I;wait 0.1;key A;wait 0.4;key D;wait 1;key D;wait 1.1;key A;wait 0.6;key D;wait 0.2;key I;wait 1.1;key A;wait 2.5;key D;wait 0.2;key I;wait 0.6;key A;wait 0.3;key A;wait 0.3;key D;wait 1;key I;wait 1;key A;wait 0.1;key A;wait 0.5;key D;wait 0.4;key D;wait 0.3;key D;wait 1;key A;wait 0.1;key A;wait 10.1;key I;wait 0.3;key D;wait 1.8;key D;wait 0.1;key D;wait 0.1;key D;wait 1.1;key A;wait 0.1;key L;wait 0.2;key I;wait 0.1;key A;wait 0.1;key A;wait 3.1;key D;wait 0.2;key I;wait 0.9;key D;wait 3;key A;wait 0.2;key I;wait 0.3", 58, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 20,920")]
        [InlineData("BackgunMastery", 36, 1, 0, "", 44, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,000")]
        [InlineData("FrontgunMastery", 38, 1, 75, "wait 12;(key I;wait 2)x10", 44, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 48,080")]
        [InlineData("FrontgunMastery", 39, 1, 0, "", 44, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,000")]
        [InlineData("ChargeAttack", 40, 1, 0, "wait 15;key K;wait 5.4;key K;wait 4.1;key L;wait 9.7;key K;wait 9.5;key K;wait 10.3;key K;wait 6.5;key K;wait 7.9;key K;wait 3;key L;wait 4.2;key K;wait 5.1;key K;wait 7.5;key K;wait 6.8;key K;wait 4.5;key L;wait 1.5;key K;wait 10.3;key K;wait 0.4", 124, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 28,120")]
        [InlineData("ChargeAttack", 42, 1, 0, "", 44, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,000")]
        [InlineData("SmoothSailing", 43, 1, 0, "wait 6.5;(key B;wait 4.5)x16", 87, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 50,140")]
        [InlineData("SmoothSailing", 43, 1, 0, "", 32, "WreckTag/labelMain: FAILED!!!", "rank5", "CP EARNED: 5,000")]
        [InlineData("Survival", 44, 1, 0, "wait 45;click RevivePanel.onCancelBtn", 58, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,500")]
        [InlineData("versusAI", 70, 1, 70, "wait 6.5;(key B;wait 4.5)x6", 42, "WreckTag/labelMain: FINISH!!!", "rank0", "CP EARNED: 15,240")]
        [InlineData("versusAI", 70, 1, 70, "", 60, "WreckTag/labelMain: FAILED!!!", "rank5", "CP EARNED: 5,080")]
        [InlineData("versusAIDeathMatch", 47, 1, 0, "wait 7.5;key U;wait 0.7;key U;wait 1.2;key I;wait 1.7;key U;wait 1.2;key U;wait 1.2;key U;wait 5;key U;wait 1.2;key I;wait 0.4;key U;wait 4.2;key I;wait 0.4;key L;wait 5.4;key I;wait 3.8;key L;wait 0.6;key I;wait 2.2;key I;wait 8;key I;wait 0.4;key U;wait 0.8;key I;wait 2.7;key I;wait 1.5;key L;wait 1.5;key I;wait 0.4;key I;wait 2.7", 72, "WreckTag/labelMain: FINISH!!!", "rank0", "CP EARNED: 30,620")]
        [InlineData("versusAIDeathMatch", 47, 1, 0, "", 52, "WreckTag/labelMain: FAILED!!!", "rank5", "CP EARNED: 5,080")]
        [InlineData("versusAIElimination", 87, 1, 87, "wait 6.5;(key B;wait 4.5)x10", 55, "WreckTag/labelMain: FINISH!!!", "rank0", "CP EARNED: 21,640")]
        [InlineData("versusAIElimination", 60, 2, 0, "", 48, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,140")]
        [InlineData("pve", 61, 1, 0, "wait 6.5;(key B;wait 4.5)x16", 87, "FinishTag/labelMain: 1ST PLACE!", "rank0", "CP EARNED: 35,920")]
        [InlineData("pve", 61, 1, 0, "", 76, "WreckTag/labelMain: WRECKED!!!", "rank4", "CP EARNED: 5,580")]
        [InlineData("mostWanted", 80, 1, 0, "wait 6.5;(key B;wait 4.5)x8", 46, "FinishTag/labelMain: FINISHED!!!", "rank0", "CP EARNED: 22,960")]
        [InlineData("mostWanted", 80, 1, 0, "", 40, "WreckTag/labelMain: WRECKED!!!", "rank5", "CP EARNED: 5,000")]
        public void EveryRuleReachesItsWinAndItsLoss(string rule, int mission, int seed, int techsOf, string keys, int seconds, string tag, string letter, string paid)
        {
            string[] s = Run(mission, seed, techsOf, keys, seconds);
            // Only in-race shows count. The trailing newline makes the tag match the whole label,
            // so "FINISH!!!" cannot pass on a longer value that starts with it.
            Assert.True(s.Any(show => show.StartsWith("scene InfiniteRun") && show.Contains(tag + "\n")), rule + ": no " + tag);
            // The last show follows the race's end, back on the title scene where the finish
            // screen is read.
            string finish = s.Last();
            Assert.StartsWith("scene TitleScreen", finish);
            // The letter is matched inside parentheses, for example "(rank0)".
            Assert.Contains("(" + letter + ")", finish);
            // The newline requires the paid line to end there, so "CP EARNED: 5,000" fails when
            // the line also goes on to "| DIAMOND EARNED: 10".
            Assert.Contains(paid + "\n", finish);
        }
    }
}
