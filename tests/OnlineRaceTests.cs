// Online races from the title screen; the other player acts through the host's peer commands.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.RaceKit;

namespace Tests
{
    public class OnlineRaceTests : TestKit
    {
        /// <summary>Free PvP from the course pane, Bob joining the room and racing in it.</summary>
        static readonly string[] FreePvpWithBob = { "click CourseSelectHelper.onPVPCourseBtn", "click CourseSelectHelper.onLoadPvp",
            "click CourseSelectHelper.checkTechAvailableThenStartRace", "wait 1", "peer join Bob", "wait 31", "peer race Bob" };

        static string[] Rockets(string peer, string at, int count)
        {
            return Enumerable.Repeat(new[] { "peer rpc " + peer + " " + peer + ".onRocket Player," + at, "wait 0.5" }, count).SelectMany(c => c).ToArray();
        }

        [Fact]
        public void R9_FreePvpSpawnsThePlayersAndTheMastersRivalsMirrorsTheOtherPlayerAndPaysByRankOnTheFinishScreen()
        {
            StartServer();
            Register("racer_one");
            var commands = new List<string>(FreePvpWithBob) { "wait 1", "show", "peer rpc Bob Bob.onShock", "wait 6", "peer move Bob 3 600 5", "wait 1", "show" };
            commands.AddRange(Rockets("Bob", "racer_one", 10));
            commands.AddRange(new[] { "wait 2", "show", "peer rpc Bob PhotonMain.broadcastWreck racer_one", "peer rpc Bob PhotonMain.inputeRankBottom Bob", "wait 14", "show" });
            string output = Play(commands.ToArray());
            string[] s = Shows(output);
            // The room holds the player and Bob; the master (this player) adds three rivals, each on the track meter.
            Assert.StartsWith("scene InfiniteRun", s[0]);
            Assert.Contains("tag0/labelUsername: Bob", s[0]);
            Assert.Equal(4, Regex.Matches(s[0], @"labelUsername: \w+").Count);
            Assert.Equal(4, Regex.Matches(s[0], @"miniCar\d: \(rival\) 100% at -?\d+,-212").Count);
            Assert.Contains("Player 5", s[0]);
            // Bob's shockwave hits the player and the rivals; his car goes where he streams it (lane 3, past 500 of 3000) and keeps
            // that place while his client sends it.
            Assert.Contains("CarHP/fillBar: (hp) 80%", s[1]);
            Assert.Equal(3, Regex.Matches(s[1], @"tag\d/fillContent: \(hp\) 80%").Count);
            int placed = Number(s[1], "miniCar0: (rival) 100% at 20,");
            Assert.InRange(placed, -212 + 414 * 500 / 3000, -1);
            Assert.InRange(Number(s[2], "miniCar0: (rival) 100% at 20,"), placed - 3, placed + 3);
            // His rockets wreck the player: last place so far; then Bob is wrecked by the player.
            Assert.Contains("WreckTag/labelMain: WRECKED!!!", s[2]);
            Assert.Contains("CarHP/fillBar: (hp) 0%", s[2]);
            Assert.StartsWith("scene TitleScreen", s[3]);
            Assert.Contains("labelPlayerKill: 10,000CP", s[3]);
            Assert.Contains("labelPrizeMoney: 0CP", s[3]);
            Assert.Contains("labelPP: 1PP", s[3]);
            Assert.Contains("labelWinLoss: 0  -  1", s[3]);
            Assert.Contains("listRankLetters4: (rank4)", s[3]);
            Assert.Contains("labelDailyRank: DAILY RANK: 1", s[3]);
            Assert.DoesNotContain("Exception", output);
            Assert.DoesNotContain("Error", output);

            // Reaching the goal (3000) ends the race there: the clock stops, and the finish screen gives that lap time and the daily rank.
            commands = new List<string>(FreePvpWithBob);
            commands.AddRange(Enumerable.Repeat(new[] { "key B", "wait 4.5", "show" }, 9).SelectMany(c => c));
            commands.AddRange(new[] { "wait 12", "show" });
            s = Shows(Play(commands.ToArray()));
            string lap = Regex.Match(s.First(show => show.Contains("PLACE!")), @"TimeCounter/mTimeLabel: (\S+)").Groups[1].Value;
            Assert.Contains("MultiplayerFinish/labelLapResult: LAPSE RESULT  " + lap + "\n", s.Last());
            Assert.Contains("labelDailyRank: DAILY RANK: 1", s.Last());
        }

        [Fact]
        public void R9_AnotherPlayersNukeHitsThePlayerOnceAndHisCarCatchesUpWithWhatHeSends()
        {
            StartServer();
            Register("racer_two");
            string output = Play(FreePvpWithBob.Concat(new[] { "wait 1", "peer rpc Bob PhotonMain.activateNuc", "wait 5", "show",
                "peer move Bob -3 1200 30", "wait 0.5", "show" }).ToArray());
            string[] s = Shows(output);
            // Bob's bomb goes off among the master's rivals; the player, in the racer list too, is hit once.
            Assert.Contains("CarHP/fillBar: (hp) 83%", s[0]);
            // Within half a second his car is where he says it is (1200 of 3000).
            int place = -212 + 414 * 1200 / 3000;
            Assert.InRange(Number(s[1], "miniCar0: (rival) 100% at -20,"), place - 3, place + 3);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void R9_TheInviteRaceAndTheTestRacePlayByTheirRules()
        {
            string guest = Regex.Match(Play("show", "click MultiplayerPan.onMultiplayerBtn", "click TutorialManager.showGarageTip", "click TutorialManager.showEquipTip",
                "click TutorialManager.showMissionTip", "click TutorialManager.checkStartTip"), @"WELCOME (GUEST_\d+)").Groups[1].Value;
            UnityEngine.PlayerPrefs.SetInt("KEY_CP", 50000);
            // The invite room's race (ModePvpInvite): Cy chats, is wrecked and leaves; the last one in the room wins the pot.
            string output = Play("click MultiplayerPan.onMultiplayerBtn", "wait 1", "click BetManager.onBtnStandarLobby", "wait 1",
                "click InviteMenu.createRoomForInvite", "wait 1", "peer join Cy", "peer rpc Cy PhotonChat.SendChatMessage hello", "peer ready Cy", "wait 0.1",
                "show", "click ReadyButton.toggleReady", "wait 1", "peer race Cy", "wait 1", "show", "peer rpc Cy PhotonMain.broadcastWreck Dan",
                "peer rpc Cy PhotonMain.inputeRankBottom Cy", "peer leave Cy", "wait 1", "show", "wait 9", "show");
            // The test race (ModeTestPVP): a room of its own, no traffic; Tess, beside the player at the start, wrecks it with rockets.
            var test = new List<string> { "click CourseSelectHelper.onStartMissionBtn 86", "click CourseSelectHelper.checkTechAvailableThenStartRace", "wait 1",
                "show", "peer join Tess", "peer race Tess", "peer move Tess -3 -10 0" };
            test.AddRange(Rockets("Tess", guest, 8));
            test.AddRange(new[] { "wait 12", "show" });
            output += Play(test.ToArray());
            string[] s = Shows(output);
            Assert.Contains("MultiplayerPan/chatLog: [Cy] hello", s[0]);
            Assert.StartsWith("scene InfiniteRun", s[1]);
            Assert.Contains("Player 2 (", s[1]);
            Assert.Contains("PlayerWreck/labelMain: Cy WRECKED", s[2]);
            Assert.Contains("FinishTag/labelMain: FINISHED!", s[2]);
            Assert.StartsWith("scene TitleScreen", s[3]);
            Assert.Contains("labelPrizeMoney: 35,000CP", s[3]);
            Assert.Contains("labelPP: 6PP", s[3]);
            Assert.Contains("labelWinLoss: 1  -  0", s[3]);
            Assert.Contains("listRankLetters0: (rank0)", s[3]);
            Assert.Contains("on the road: mapItem 1 (-6,+1024), Player 1 (0,+0)\n", s[4]);
            Assert.StartsWith("scene TitleScreen", s[5]);
            Assert.Contains("listRankLetters4: (rank4)", s[5]);
            Assert.Contains("labelWinLoss: 1  -  1", s[5]);
            Assert.DoesNotContain("Exception", output);
            Assert.DoesNotContain("Error", output);
        }
    }
}
