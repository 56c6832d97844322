// Online play from the title screen: multiplayer lobby and room, IRC friends on a phone.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test drives the title screen through scripted Play commands; the IRC test also runs a
    /// local ngircd process and a temporary directory, which Dispose removes.
    /// </summary>
    public class OnlineTests : TestKit
    {
        [Fact]
        public void LobbyTakesItsBetAndTheRoomStartsTheRaceWhenAllAreReady()
        {
            // The refusal is read at the first show, before the four tutorial tips are opened; the
            // later Play calls in this test reach the lobby only after those clicks.
            Assert.Contains("PLEASE GO THROUGH ALL INGAME AND UI TUTORIALS", Play("click MultiplayerPan.onMultiplayerBtn", "show", "click TutorialManager.showGarageTip",
                "click TutorialManager.showEquipTip", "click TutorialManager.showMissionTip", "click TutorialManager.checkStartTip"));
            // With 20000 CP the standard lobby turns the player away; the 50000 set below is
            // enough to enter.
            PlayerPrefs.SetInt("KEY_CP", 20000);
            Assert.Contains("NOT ENOUGH CP TO ENTER.", Play("click MultiplayerPan.onMultiplayerBtn", "wait 1", "click BetManager.onBtnStandarLobby", "show"));

            PlayerPrefs.SetInt("KEY_CP", 50000);
            // Zed's invite room in the same lobby is not the player's: each invite room has a name of its own.
            string output = Play("click MultiplayerPan.onMultiplayerBtn", "wait 1", "click BetManager.onBtnStandarLobby", "wait 1", "show",
                "peer join Zed 123", "wait 1", "click InviteMenu.createRoomForInvite", "wait 1", "type PhotonChat.inputBox hi all", "click PhotonChat.sendChatToAll", "peer join Bob", "show",
                "click PlayerDisplayNode[1].onKickBtn", "peer join Cy", "peer ready Cy", "wait 0.1", "show", "click ReadyButton.toggleReady", "wait 1", "show");
            // Splitting on "\nscene " drops the "scene " prefix from every piece after the first,
            // which is why later checks use StartsWith("InfiniteRun") rather than "scene
            // InfiniteRun".
            string[] shows = output.Split("\nscene ");
            Assert.Contains("MultiplayerPan/listRoomLabel: betSma", shows[0]);
            // The count is the player plus Bob, in a room of four places.
            Assert.Matches(@"listRoomLabel: Room: \d+ \|      Player: 2/4", shows[1]);
            Assert.Matches(@"chatLog: \[GUEST_\d+\] hi all", shows[1]);
            Assert.Contains("listDisplayNode1/nameLabel: Bob - WAITING", shows[1]);
            // Bob has been kicked from slot 1 and Cy took it, ready, while the player still waits;
            // toggling ready then makes all ready and starts the race.
            Assert.Matches(@"listDisplayNode0/nameLabel: GUEST_\d+ - WAITING", shows[2]);
            Assert.Contains("listDisplayNode1/nameLabel: Cy - READY", shows[2]);
            Assert.StartsWith("InfiniteRun", shows[3]);
            Assert.Contains("CP 50000", shows[3]);
            Assert.DoesNotContain("Exception", output);

            // Another player's room in the bet lobby is listed there and joined; the lobby's car select races by the PvP rule.
            // Rejoining after Bob came takes the start place left free (lane -3), not Bob's (lane 3).
            output = Play("click MultiplayerPan.onMultiplayerBtn", "wait 1", "click BetManager.onBtnStandarLobby", "wait 1", "peer join Zed zroom", "wait 1", "show",
                "click MultiplayerPan.joinRandomRoom", "wait 1", "show", "peer join Bob", "click MultiplayerPan.leaveRoomNoKick", "wait 1", "click MultiplayerPan.joinRandomRoom",
                "wait 1", "click MultiplayerPan.onEnterCarSelect", "click OnlineCarSelect.onMultiplayerStart", "wait 31", "peer race Zed", "peer race Bob", "wait 0.5", "show", "wait 8", "show");
            shows = output.Split("\nscene ");
            // Zed's room shows one player of five; after the player joins, the next show counts
            // two.
            Assert.Contains("MultiplayerPan/listRoomLabel: betSma | Room: zroom     Player: 1/5", shows[0]);
            Assert.Contains("listRoomLabel: Room: zroom |      Player: 2/5", shows[1]);
            Assert.Contains("Player 3 (0,+0 3,+0 -3,+0)", shows[2]);
            Assert.StartsWith("InfiniteRun", shows[3]);
            Assert.Contains("tag0/labelUsername: Zed", shows[3]);
            Assert.DoesNotContain("TutorialManager/slide", shows[3]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void IrcFriendsShowOnlineGetAnInviteAndTheirInviteAndMailPingReachThePlayer()
        {
            settings["GAME_PLATFORM"] = "Android";
            StartServer();
            // Ann and Bob go on the friend list; only Ann connects to IRC, so Bob stays offline
            // and his invite is refused.
            Register("racer_one", "click FriendGrid.onEnter", "type FriendGrid.inputName Ann", "click FriendGrid.addNameToList",
                "type FriendGrid.inputName Bob", "click FriendGrid.addNameToList");
            StartIrc();
            using (var ann = new IrcPeer(settings["GAME_IRC_SERVER"], "Ann"))
            {
                // Blocks until Ann sees a JOIN in the channel, meaning the game's IRC client has
                // arrived, then gives it 300 ms more.
                Func<string, string> joined = _ => { ann.WaitFor(" JOIN "); Thread.Sleep(300); return null; };
                string invite = null;
                // Two sends each invite Ann: the first with Ann and Bob selected, the second after
                // Bob is deselected. The last step waits for both, and because WaitFor drops every
                // line up to its match, the second WaitFor returns the later invite.
                string output = Play(joined, "click FriendGrid.onEnter", "wait 4.5", "show", "click FriendContainer[0].toggleSelect", "click FriendContainer[1].toggleSelect",
                    "click FriendGrid.sendMessage", "wait 1", "show", (Func<string, string>)(_ => { Thread.Sleep(300); return null; }), "click FriendContainer[1].toggleSelect",
                    "click FriendGrid.sendMessage", "wait 1", "show", (Func<string, string>)(_ => { ann.WaitFor(",inv,Ann,"); invite = ann.WaitFor(",inv,Ann,"); return null; }));
                string[] shows = output.Split("\nscene ");
                Assert.Contains("RushChat/labelUserName: WELCOME racer_one", shows[1]);
                Assert.Matches("labelUsername: Ann\n.*labelOnline: ONLINE\n.*labelUsername: Bob\n.*labelOnline: OFFLINE", shows[1]);
                Assert.Contains("Bob IS NOT ONLINE TO RECEIVE THE INVITE.", shows[2]);
                Assert.DoesNotContain("Room:", shows[2]);
                // The invite line has the form "... :,inv,Ann,ROOM,...", so field 3 after
                // splitting on commas is the room, as "4242" is in the line sent below.
                Assert.Contains("listRoomLabel: Room: " + invite.Split(',')[3] + " |", shows[4]);
                Assert.Contains("listDisplayNode0/nameLabel: racer_one - WAITING", shows[4]);

                // Ann waits for the game's client to quit the channel when the first Play ends, so
                // the next Play's JOIN is a new one.
                ann.WaitFor(" QUIT ");
                // The second output is appended, so show numbering continues and the checks below
                // use shows[8] and shows[9].
                output = output + Play(joined, (Func<string, string>)(_ =>
                {
                    SendMail("racer_one", "race me");
                    // This invite names room 4242, the room that "peer join Ann 4242" then opens
                    // for the player to accept.
                    ann.Send("PRIVMSG #RushHour :,inv,racer_one,4242,0,25000,0");
                    ann.Send("PRIVMSG #RushHour :,racer_one");
                    Thread.Sleep(300);
                    return null;
                }), "peer join Ann 4242", "wait 1", "show", "click MultiplayerPan.onAcceptRequest", "wait 1", "show");
                shows = output.Split("\nscene ");
                Assert.Contains("RECEIVED MULTIPLAYER INVITATION | FROM: Ann", shows[8]);
                Assert.Contains("YOU HAVE RECEIVED 1 NEW MESSAGE", shows[8]);
                Assert.Contains("listRoomLabel: Room: 4242 |      Player: 2/5", shows[9]);
                Assert.Contains("listDisplayNode0/nameLabel: Ann - WAITING", shows[9]);
                Assert.DoesNotContain("Exception", output);
            }
        }

        Process irc;
        string ircDir;

        /// <summary>Starts Debian's ngircd on a free port of 127.0.0.1 with a private configuration and points the program at it.</summary>
        void StartIrc()
        {
            // Port 0 lets the system pick a free loopback port; the listener is stopped at once so
            // ngircd can bind the same port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            ircDir = Directory.CreateTempSubdirectory("racing-irc-").FullName;
            Directory.CreateDirectory(Path.Combine(ircDir, "conf.d"));
            // Listening on loopback only, with DNS, Ident and PAM off, keeps connections from
            // waiting on lookups; MaxConnectionsIP = 0 lifts the per-address limit, since the game
            // and Ann both come from 127.0.0.1.
            File.WriteAllText(Path.Combine(ircDir, "ngircd.conf"), "[Global]\nName = irc.test.local\nInfo = test server\nAdminInfo1 = test\nAdminInfo2 = test\n" +
                "AdminEMail = admin@irc.test.local\nListen = 127.0.0.1\nPorts = " + port + "\nMotdPhrase = test\n[Limits]\nMaxNickLength = 30\nMaxConnectionsIP = 0\n" +
                "[Options]\nDNS = no\nIdent = no\nPAM = no\nIncludeDir = " + Path.Combine(ircDir, "conf.d") + "\n");
            // "-n" keeps ngircd in the foreground so this Process is the server itself; both
            // output streams are read asynchronously so a full pipe cannot stall it.
            irc = Process.Start(new ProcessStartInfo("ngircd", "-n -f " + Path.Combine(ircDir, "ngircd.conf")) { RedirectStandardOutput = true, RedirectStandardError = true });
            irc.BeginOutputReadLine(); irc.BeginErrorReadLine();
            settings["GAME_IRC_SERVER"] = "127.0.0.1:" + port;
            // Polls up to 100 times at 100 ms (about 10 s) until the port accepts; if it never
            // does, the method returns anyway and later connections fail.
            for (int i = 0; i < 100; i++)
                try { new TcpClient("127.0.0.1", port).Dispose(); return; }
                catch (SocketException) { Thread.Sleep(100); }
        }

        void SendMail(string to, string msg)
        {
            // The request's hash is the MD5 of the escaped recipient name followed by
            // Queries.getSecretKey().
            string hash = MD5.Md5Sum(WWW.EscapeURL(to) + Queries.getSecretKey());
            using (var http = new System.Net.Http.HttpClient())
                Assert.Equal("sent", http.GetStringAsync(settings["GAME_SERVER_URL"] + "/sendMsg.php?username=" + to + "&msg=" + WWW.EscapeURL(msg) + "&hash=" + hash + "&sender=Ann").Result);
        }

        public override void Dispose()
        {
            // Kill(true) ends the whole process tree; the temporary configuration directory is
            // then deleted recursively before the base class cleans up.
            if (irc != null && !irc.HasExited) irc.Kill(true);
            irc?.Dispose();
            if (ircDir != null) Directory.Delete(ircDir, true);
            base.Dispose();
        }

        /// <summary>A second IRC user in the game's channel, speaking plain IRC over TCP.</summary>
        sealed class IrcPeer : IDisposable
        {
            readonly TcpClient client;
            readonly StreamWriter writer;
            /// <summary>
            /// Every received line is kept here until WaitFor consumes it; the reader thread and
            /// WaitFor share it under lock(lines).
            /// </summary>
            readonly List<string> lines = new List<string>();

            public IrcPeer(string server, string nick)
            {
                string[] hostPort = server.Split(':');
                client = new TcpClient(hostPort[0], int.Parse(hostPort[1]));
                writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                var reader = new StreamReader(client.GetStream());
                // The background reader stores each line and wakes any WaitFor; an IOException
                // once the client is closed simply ends the thread.
                new Thread(() =>
                {
                    try
                    {
                        for (string line; (line = reader.ReadLine()) != null;)
                        {
                            // A server "PING :x" is answered with "PONG :x", so Ann stays
                            // connected while tests wait.
                            if (line.StartsWith("PING")) Send("PONG" + line.Substring(4));
                            lock (lines) { lines.Add(line); Monitor.PulseAll(lines); }
                        }
                    }
                    catch (IOException) { }
                }) { IsBackground = true }.Start();
                // Registers the nick and joins the channel; 366 is the end of the channel's name
                // list, so the constructor returns only after the join has finished.
                Send("NICK " + nick);
                Send("USER " + nick + " 0 * :" + nick);
                Send("JOIN #RushHour");
                WaitFor(" 366 ");
            }

            /// <summary>
            /// Sending is locked because the reader thread answers PINGs while the test thread may
            /// send.
            /// </summary>
            public void Send(string line) { lock (writer) writer.WriteLine(line); }

            /// <summary>The first line received that holds the text (waiting up to 10 s), after forgetting the lines before it.</summary>
            public string WaitFor(string text)
            {
                lock (lines)
                {
                    // The deadline is fixed once, so repeated wake-ups without a match still end
                    // after 10 seconds in all.
                    DateTime end = DateTime.Now.AddSeconds(10);
                    int i;
                    // Monitor.Wait releases the lock while waiting and returns false once the
                    // remaining time runs out, ending the loop with i still -1.
                    while ((i = lines.FindIndex(l => l.Contains(text))) < 0 && Monitor.Wait(lines, end - DateTime.Now > TimeSpan.Zero ? end - DateTime.Now : TimeSpan.Zero)) { }
                    if (i < 0) throw new TimeoutException("IRC: no line with " + text);
                    string found = lines[i];
                    // Removing up to and including the match means a repeated WaitFor for the same
                    // text finds only a later line.
                    lines.RemoveRange(0, i + 1);
                    return found;
                }
            }

            /// <summary>
            /// Closing the client ends the reader thread's ReadLine, which stops that thread.
            /// </summary>
            public void Dispose() { client.Dispose(); }
        }
    }
}
