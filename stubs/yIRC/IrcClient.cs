// Stand-in for yIRC's IrcClient: IRC over TCP to the server GAME_IRC_SERVER names (host:port), never to the host the code passes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace yIRC
{
    public class IrcClient
    {
        public interface IListConsumer<T>
        {
            void Add(T entry);
            void Clear();
            void Finished();
        }

        Socket socket;
        string nickname = "";
        readonly List<byte> received = new List<byte>();
        readonly Queue<string> pendingMessages = new Queue<string>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        long lastMessageAt = -1000000;
        readonly Dictionary<string, Channel> channels = new Dictionary<string, Channel>(StringComparer.OrdinalIgnoreCase);
        readonly List<IListConsumer<ChannelInfo>> listConsumers = new List<IListConsumer<ChannelInfo>>();

        public Encoding Encoding { get; set; } = Encoding.UTF8;
        /// <summary>Milliseconds kept between two sent messages (PRIVMSG); later ones wait in a queue sent by ListenOnce.</summary>
        public int SendDelay { get; set; }
        /// <summary>Whether the members of joined channels are tracked (NAMES, JOIN, PART, KICK, QUIT, NICK).</summary>
        public bool ActiveChannelSyncing { get; set; }
        public bool IsConnected { get { return socket != null; } }

        public event EventHandler<ErrorEventArgs> OnError;
        public event EventHandler<IrcEventArgs> OnRawMessage;
        public event EventHandler<IrcEventArgs> OnQueryMessage;

        public void Connect(string host, int port)
        {
            string server = Environment.GetEnvironmentVariable("GAME_IRC_SERVER");
            if (string.IsNullOrEmpty(server)) throw new ConnectionException("no IRC server configured");
            int colon = server.LastIndexOf(':');
            host = (colon > 0 ? server.Substring(0, colon) : server).Trim('[', ']');
            if (colon > 0 && !int.TryParse(server.Substring(colon + 1), out port)) throw new ConnectionException("bad GAME_IRC_SERVER: " + server);
            if (socket != null) Disconnect();
            var s = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
            try
            {
                if (!s.ConnectAsync(host, port).Wait(5000)) throw new TimeoutException("timed out");
            }
            catch (Exception e)
            {
                s.Dispose();
                throw new ConnectionException("Could not connect to: " + host + ":" + port + " " + (e is AggregateException a ? a.InnerException : e).Message);
            }
            socket = s;
            received.Clear();
            pendingMessages.Clear();
            channels.Clear();
        }

        public void Login(string nick, string realname, int usermode, string username)
        {
            nickname = nick;
            Write("NICK " + nick);
            Write("USER " + username + " " + usermode + " * :" + realname);
        }

        public void Join(string channel) { Write("JOIN " + channel); }
        public void GetChannelList(string mask)
        {
            foreach (var consumer in listConsumers.ToArray()) consumer.Clear();
            Write(string.IsNullOrEmpty(mask) ? "LIST" : "LIST " + mask);
        }

        /// <summary>
        /// The type argument is ignored, so every message goes out as a plain PRIVMSG, even when a
        /// notice or action type is passed.
        /// </summary>
        public void SendMessage(SendType type, string destination, string message)
        {
            pendingMessages.Enqueue("PRIVMSG " + destination + " :" + message);
            SendPending(false);
        }

        public void Quit(string message)
        {
            SendPending(true);
            Write("QUIT :" + message);
        }

        public void Disconnect()
        {
            if (socket == null) return;
            try { SendPending(true); } catch (ConnectionException) { }
            if (socket != null) Close();
        }

        public bool IsJoined(string channel) { return channels.ContainsKey(channel); }
        public bool IsJoined(string channel, string nick)
        {
            return channels.TryGetValue(channel, out Channel c) && c.Users.ContainsKey(nick);
        }
        public string[] GetChannels() { return channels.Keys.ToArray(); }
        public Channel GetChannel(string channel) { return channels.TryGetValue(channel, out Channel c) ? c : null; }

        public void RegisterChannelListConsumer(IListConsumer<ChannelInfo> consumer) { listConsumers.Add(consumer); }
        public void UnregisterChannelListConsumer(IListConsumer<ChannelInfo> consumer) { listConsumers.Remove(consumer); }

        /// <summary>Sends due messages, then reads what has arrived (waiting for something when blocking) and handles every whole line.</summary>
        public void ListenOnce(bool blocking)
        {
            if (socket == null) return;
            SendPending(false);
            try
            {
                var buffer = new byte[4096];
                bool readable = socket.Poll(blocking ? -1 : 0, SelectMode.SelectRead);
                while (readable)
                {
                    int n = socket.Receive(buffer);
                    if (n == 0)
                    {
                        Close();
                        OnError?.Invoke(this, new ErrorEventArgs("Connection closed by the server"));
                        break;
                    }
                    received.AddRange(buffer.Take(n));
                    readable = socket.Available > 0;
                }
            }
            catch (SocketException e)
            {
                Close();
                OnError?.Invoke(this, new ErrorEventArgs(e.Message));
            }
            int end;
            while ((end = received.IndexOf((byte)'\n')) >= 0)
            {
                string line = Encoding.GetString(received.GetRange(0, end).ToArray()).TrimEnd('\r');
                received.RemoveRange(0, end + 1);
                if (line.Length > 0) Handle(line);
            }
        }

        void Write(string line)
        {
            if (socket == null) throw new ConnectionException("not connected");
            try { socket.Send(Encoding.GetBytes(line + "\r\n")); }
            catch (SocketException e)
            {
                Close();
                throw new ConnectionException(e.Message);
            }
        }

        void SendPending(bool all)
        {
            while (pendingMessages.Count > 0 && (all || clock.ElapsedMilliseconds - lastMessageAt >= SendDelay))
            {
                Write(pendingMessages.Dequeue());
                lastMessageAt = clock.ElapsedMilliseconds;
            }
        }

        void Close()
        {
            try { socket.Shutdown(SocketShutdown.Both); } catch (SocketException) { }
            socket.Dispose();
            socket = null;
            channels.Clear();
        }

        // One line: ":prefix COMMAND params :trailing".
        void Handle(string line)
        {
            string prefix = null, rest = line, trailing = null;
            if (rest.StartsWith(":"))
            {
                int space = rest.IndexOf(' ');
                prefix = space < 0 ? rest.Substring(1) : rest.Substring(1, space - 1);
                rest = space < 0 ? "" : rest.Substring(space + 1);
            }
            int colon = rest.IndexOf(" :", StringComparison.Ordinal);
            if (colon >= 0)
            {
                trailing = rest.Substring(colon + 2);
                rest = rest.Substring(0, colon);
            }
            var words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (words.Count == 0) return;
            string command = words[0].ToUpperInvariant();
            List<string> args = words.Skip(1).ToList();
            if (trailing != null) args.Add(trailing);
            string Arg(int i) { return i < args.Count ? args[i] : ""; }

            int bang = prefix == null ? -1 : prefix.IndexOfAny(new[] { '!', '@' });
            string nick = bang > 0 ? prefix.Substring(0, bang) : prefix != null && !prefix.Contains('.') ? prefix : null;
            bool mine = nick != null && string.Equals(nick, nickname, StringComparison.OrdinalIgnoreCase);
            var data = new IrcMessageData { Nick = nick, Message = args.Count > 0 ? args[args.Count - 1] : "", Type = ReceiveType.Unknown };

            switch (command)
            {
                case "PING":
                    if (socket != null) Write("PONG :" + Arg(0));
                    break;
                case "ERROR":
                    data.Type = ReceiveType.Error;
                    OnError?.Invoke(this, new ErrorEventArgs(data.Message));
                    break;
                case "001":
                    nickname = Arg(0);
                    data.Type = ReceiveType.Login;
                    break;
                case "PRIVMSG":
                    bool toChannel = Arg(0).Length > 0 && "#&+!".IndexOf(Arg(0)[0]) >= 0;
                    data.Type = toChannel ? ReceiveType.ChannelMessage : ReceiveType.QueryMessage;
                    if (toChannel) data.Channel = Arg(0);
                    break;
                case "JOIN":
                    data.Type = ReceiveType.Join;
                    data.Channel = Arg(0);
                    if (mine && !channels.ContainsKey(data.Channel)) channels[data.Channel] = new Channel();
                    AddUser(data.Channel, nick);
                    break;
                case "PART":
                    data.Type = ReceiveType.Part;
                    data.Channel = Arg(0);
                    if (mine) channels.Remove(data.Channel); else RemoveUser(data.Channel, nick);
                    break;
                case "KICK":
                    data.Type = ReceiveType.Kick;
                    data.Channel = Arg(0);
                    if (string.Equals(Arg(1), nickname, StringComparison.OrdinalIgnoreCase)) channels.Remove(data.Channel);
                    else RemoveUser(data.Channel, Arg(1));
                    break;
                case "QUIT":
                    data.Type = ReceiveType.Quit;
                    foreach (string channel in channels.Keys.ToArray()) RemoveUser(channel, nick);
                    break;
                case "NICK":
                    data.Type = ReceiveType.NickChange;
                    string newNick = Arg(0);
                    if (mine) nickname = newNick;
                    foreach (Channel c in channels.Values)
                        if (c.Users.Remove(nick, out ChannelUser user))
                        {
                            user.Nick = newNick;
                            c.Users[newNick] = user;
                        }
                    break;
                case "353":
                    data.Type = ReceiveType.Name;
                    data.Channel = Arg(2);
                    foreach (string name in data.Message.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        AddUser(data.Channel, name.TrimStart('@', '+', '%', '&', '~'));
                    break;
                case "366":
                    data.Type = ReceiveType.Name;
                    data.Channel = Arg(1);
                    break;
                case "321":
                    data.Type = ReceiveType.List;
                    break;
                case "322":
                    data.Type = ReceiveType.List;
                    data.Channel = Arg(1);
                    foreach (var consumer in listConsumers.ToArray()) consumer.Add(new ChannelInfo(data.Channel));
                    break;
                case "323":
                    data.Type = ReceiveType.List;
                    foreach (var consumer in listConsumers.ToArray()) consumer.Finished();
                    break;
                default:
                    if (command.Length == 3 && char.IsDigit(command[0])) data.Type = command[0] >= '4' ? ReceiveType.Error : ReceiveType.Info;
                    break;
            }
            var e = new IrcEventArgs(data);
            OnRawMessage?.Invoke(this, e);
            if (data.Type == ReceiveType.QueryMessage) OnQueryMessage?.Invoke(this, e);
        }

        void AddUser(string channel, string nick)
        {
            if (ActiveChannelSyncing && nick != null && channels.TryGetValue(channel, out Channel c) && !c.Users.ContainsKey(nick))
                c.Users[nick] = new ChannelUser(nick);
        }

        void RemoveUser(string channel, string nick)
        {
            if (nick != null && channels.TryGetValue(channel, out Channel c)) c.Users.Remove(nick);
        }
    }
}
