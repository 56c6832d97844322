// Stand-in for yIRC's event, channel and error types: what IrcClient hands to its listeners.
using System;
using System.Collections.Generic;

namespace yIRC
{
    public enum SendType { Message }

    public enum ReceiveType { Unknown, Login, Info, Error, ChannelMessage, QueryMessage, Join, Part, Kick, Quit, NickChange, Name, List }

    public class IrcMessageData
    {
        public string Nick { get; internal set; }
        public string Message { get; internal set; }
        public string Channel { get; internal set; }
        public ReceiveType Type { get; internal set; }
    }

    public class IrcEventArgs : EventArgs
    {
        internal IrcEventArgs(IrcMessageData data) { Data = data; }
        public IrcMessageData Data { get; }
    }

    public class ErrorEventArgs : EventArgs
    {
        internal ErrorEventArgs(string message) { ErrorMessage = message; }
        public string ErrorMessage { get; }
    }

    public class ConnectionException : Exception
    {
        public ConnectionException(string message) : base(message) { }
    }

    public class Channel
    {
        internal Channel() { }
        /// <summary>The members by nick (case-insensitive), kept while ActiveChannelSyncing is on.</summary>
        public Dictionary<string, ChannelUser> Users { get; } = new Dictionary<string, ChannelUser>(StringComparer.OrdinalIgnoreCase);
    }

    public class ChannelUser
    {
        internal ChannelUser(string nick) { Nick = nick; }
        public string Nick { get; internal set; }
    }

    public class ChannelInfo
    {
        internal ChannelInfo(string channel) { Channel = channel; }
        public string Channel { get; }
    }
}
