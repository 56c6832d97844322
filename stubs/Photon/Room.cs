// Stand-in for Photon PUN's RoomInfo, Room and RoomOptions: a room of the in-process server with its players.
using System.Collections.Generic;
using System.Linq;

public class RoomOptions
{
    public int maxPlayers;
    public bool isOpen = true;
    public bool isVisible = true;
}

public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly TypedLobby lobby;
    internal bool openFlag, visibleFlag;
    internal int lastActor;

    internal RoomInfo(string name, RoomOptions options, TypedLobby lobby)
    {
        this.name = name;
        this.lobby = lobby;
        maxPlayers = options.maxPlayers;
        openFlag = options.isOpen;
        visibleFlag = options.isVisible;
    }

    public string name { get; }
    public int maxPlayers { get; }
    public int playerCount { get { return players.Count; } }

    internal bool hasSpace { get { return maxPlayers <= 0 || players.Count < maxPlayers; } }
}

public class Room : RoomInfo
{
    internal Room(string name, RoomOptions options, TypedLobby lobby) : base(name, options, lobby) { }

    public bool open
    {
        get { return openFlag; }
        set { if (value != openFlag) { openFlag = value; PhotonHost.RoomListChanged(); } }
    }

    public bool visible
    {
        get { return visibleFlag; }
        set { if (value != visibleFlag) { visibleFlag = value; PhotonHost.RoomListChanged(); } }
    }

    /// <summary>The master client is the player who has been in the room longest (lowest actor number).</summary>
    internal PhotonPlayer masterClient { get { return players.OrderBy(p => p.ID).FirstOrDefault(); } }
}
