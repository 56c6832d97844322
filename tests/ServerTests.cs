// The title screen's jobs that talk to the web server stand-in: daily reward, leaderboard, inbox,
// version check.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ServerTests : TestKit
    {
        [Fact]
        public void DailyRewardClimbsOnTheNextDayAndIgnoresAWrongServerClock()
        {
            StartServer();
            Assert.Contains("DAY 1 LOGIN REWARD", Play("wait 1", "show"));
            // A second start on the same day shows no reward, since the first claim was stored.
            Assert.DoesNotContain("LOGIN REWARD", Play("wait 1", "show"));

            // Moves the stored reward date back 86400 seconds (one day) plus 60 more, so a full
            // day has passed since the claim.
            PlayerPrefs.SetInt("KEY_DATEFOR_DAILYREWARD", PlayerPrefs.GetInt("KEY_DATEFOR_DAILYREWARD") - 86400 - 60);
            string nextDay = Play("wait 1", "show");
            Assert.Contains("DAY 2 LOGIN REWARD", nextDay);
            Assert.Contains("CP 65000", nextDay);

            StopServer();
            // The restarted server reports its clock 3600 seconds off; the same one-day rewind
            // must then pay nothing.
            StartServer("GAME_SERVER_EPOCH_OFFSET", "3600");
            PlayerPrefs.SetInt("KEY_DATEFOR_DAILYREWARD", PlayerPrefs.GetInt("KEY_DATEFOR_DAILYREWARD") - 86400 - 60);
            Assert.DoesNotContain("LOGIN REWARD", Play("wait 1", "show"));
        }

        [Fact]
        public void LeaderboardRefusesGuestsAndListsTheRegisteredPlayer()
        {
            StartServer();
            // With no account signed in, the board shows the refusal instead of rows.
            Assert.Contains("NEED A REGISTERED ACCOUNT SEE LEADERBOARD.", Play("click LeaderBoardPan.OnEnter", "show"));
            // The board opens again with its rows after a race (the title scene loaded anew).
            string output = Register("racer_one", "click LeaderBoardPan.OnEnter", "wait 1", "show", "click LeaderGrid.onMyRankingBtn", "wait 1",
                "click LeaderGrid.onCarwreckTag", "wait 1", "show", "click LeaderBoardPan.OnExit", "click CourseSelectHelper.onStartMissionBtn 5",
                "click CourseSelectHelper.checkTechAvailableThenStartRace", "wait 8", "key Escape", "click PauseMenuButton.onQuitBtn", "wait 2",
                "click LeaderBoardPan.OnEnter", "wait 1", "show");
            string[] shows = output.Split("scene TitleScreen");
            Assert.Contains("LeaderNode(Clone)/label_name: racer_one", shows[1]);
            Assert.Contains("LeaderNode(Clone)/label_name: racer_one", shows[2]);
            Assert.Contains("LeaderNode(Clone)/label_name: racer_one", shows[3]);
        }

        /// <summary>An account made on the running server as the game's register does (the password in the form body).</summary>
        void RegisterOnServer(string name)
        {
            // The hash is built the way the game's register builds it: name, then password, then
            // the key from Queries.getSecretKey.
            string hash = MD5.Md5Sum(name + "secret123" + Queries.getSecretKey());
            // Username and hash go in the query and the password in the form body; the reply must
            // begin with "register success".
            using (var http = new HttpClient())
                Assert.StartsWith("register success", http.PostAsync(settings["GAME_SERVER_URL"] + "/register.php?username=" + name + "&hash=" + hash,
                    new FormUrlEncodedContent(new Dictionary<string, string> { { "password", "secret123" } })).Result.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void LeaderboardFetchesAFailedBoardAgainAndShowsOnlyTheRowsOfTheBoardShown()
        {
            // Binding port 0 lets the system pick a free port; stopping the listener at once
            // leaves nothing on it, so the game's first fetch fails until StartServer(port) comes
            // up.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            settings["GAME_SERVER_URL"] = "http://127.0.0.1:" + port;
            // The saved user data makes the game start signed in as racer_one with user id 1.
            UserInfo.username = "racer_one";
            UserInfo.password = "secret123";
            UserInfo.userid = 1;
            SaveDataManager.SaveUserData();
            // The career board's fetch fails (no server yet); the server comes up with two players.
            string output = Play("click LeaderBoardPan.OnEnter", "wait 1", (Func<string, string>)(_ =>
            {
                StartServer(port);
                RegisterOnServer("racer_one");
                RegisterOnServer("racer_two");
                return "click LeaderGrid.onCarwreckTag";
            }), "wait 1", "click LeaderGrid.onOnlineCareerTag", "wait 1", "show", (Func<string, string>)(_ =>
            {
                RegisterOnServer("racer_three");
                return "click LeaderGrid.onOnlineDailyTag";
            }), "wait 1", "show", "click LeaderGrid.onCarwreckTag", "wait 1", "show");
            string[] shows = output.Split("scene TitleScreen");
            // The career board, fetched after the server came up, lists the second player.
            Assert.Contains("LeaderNode(Clone)/label_name: racer_two", shows[2]);
            // The daily board, fetched after the third player registered, lists that player.
            Assert.Contains("LeaderNode(Clone)/label_name: racer_three", shows[4]);
            // The car wreck board was kept with two rows: the daily board's third row goes.
            Assert.Equal(2, Regex.Matches(shows[5], @"LeaderNode\(Clone\)/label_name").Count);
        }

        [Fact]
        public void InboxFetchesAMessageKeepsItAndSendsFeedback()
        {
            StartServer();
            Register("racer_one");
            // sendMsg is signed with the URL-escaped username plus the key from
            // Queries.getSecretKey; the reply must be exactly "sent".
            string hash = MD5.Md5Sum(WWW.EscapeURL("racer_one") + Queries.getSecretKey());
            using (var http = new System.Net.Http.HttpClient())
                Assert.Equal("sent", http.GetStringAsync(settings["GAME_SERVER_URL"] + "/sendMsg.php?username=racer_one&msg=race+me&hash=" + hash + "&sender=rival").Result);

            // The new-message count is read at start-up, before the inbox grid loads the message
            // body.
            string fetched = Play("wait 1", "show", "click InboxGrid.loadGrid", "show");
            Assert.Contains("YOU HAVE RECEIVED 1 NEW MESSAGE", fetched);
            Assert.Contains("InboxNode(Clone)/label_content: race me", fetched);

            // A second Play reopens the inbox to see the message kept; pressing send with no text
            // gives the input prompt, then typed text sends the feedback.
            string kept = Play("click InboxGrid.loadGrid", "show", "click ReplyPan.onFeeback", "click ReplyPan.onSendMessageBtn", "show",
                "type ReplyPan.inputContent great game", "click ReplyPan.onSendMessageBtn", "wait 1", "show");
            Assert.Contains("InboxNode(Clone)/label_sender: rival", kept);
            Assert.Contains("PLEASE INPUT THE TEXT YOU WANT TO SEND.", kept);
            Assert.Contains("SUCCESSFULLY SENT, THANK YOU FOR YOUR FEEBACK!", kept);
            Assert.DoesNotContain("ReplyPan/", kept.Split("scene TitleScreen")[3]); // the pane has closed
            Assert.DoesNotContain("Exception", kept);
        }

        [Fact]
        public void OutdatedVersionBlocksOnMobileAndAnUnreachableServerDoesNot()
        {
            settings["GAME_PLATFORM"] = "Android";
            StartServer();
            // On Android with the server up, the trial-over check reports the version as outdated.
            Assert.Contains("Current version is outdated", Play("wait 1", "click TrialOver.showTrialOver", "show"));

            // Points the game at a loopback port where no test server runs, so the version check
            // reaches nothing and must not block.
            settings["GAME_SERVER_URL"] = "http://127.0.0.1:9";
            Assert.DoesNotContain("outdated", Play("wait 1", "click TrialOver.showTrialOver", "show"));
        }
    }
}
