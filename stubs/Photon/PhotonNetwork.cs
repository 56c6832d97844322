// Stand-in for Photon PUN's PhotonNetwork: the local client of the in-process room server; each request is answered on a later frame with the callbacks by name.
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the local client's state in this process and queues each request through PhotonHost.Send,
/// so it takes effect and raises its callbacks by name on a later frame, whereas PUN sends its
/// requests to a Photon server.
/// </summary>
public static class PhotonNetwork
{
    static PhotonPlayer local = new PhotonPlayer(true, "");
    public static bool connecting { get; private set; }
    internal static bool insideLobby;

    public static bool connected { get; private set; }
    public static PhotonPlayer player { get { return local; } }
    public static string playerName { get { return local.name; } set { local.name = value; } }
    public static Room room { get; internal set; }
    public static bool inRoom { get { return room != null; } }
    public static bool isMasterClient { get { return room != null && room.masterClient == local; } }
    public static TypedLobby lobby { get; private set; } = TypedLobby.Default;
    public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.OrderBy(p => p.ID).ToArray(); } }
    public static PhotonPlayer[] otherPlayers { get { return playerList.Where(p => p != local).ToArray(); } }

    /// <summary>Connects on the next frame and then, as with auto-join, enters the current lobby (OnJoinedLobby).</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        // The gameVersion argument is ignored here, unlike PUN, which uses it to keep clients of
        // different game versions apart.
        if (connected || connecting)
        {
            Debug.LogWarning("ConnectUsingSettings: already connected or connecting");
            return false;
        }
        connecting = true;
        PhotonHost.Send(() =>
        {
            connecting = false;
            connected = true;
            EnterLobby();
        });
        return true;
    }

    public static void Disconnect()
    {
        PhotonHost.Send(() =>
        {
            if (!connected) return;
            if (room != null) PhotonHost.Leave(local, true);
            connected = false;
            insideLobby = false;
            PhotonHost.Notify("OnDisconnectedFromPhoton");
        });
    }

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        if (!connected || room != null)
        {
            Debug.LogError("JoinLobby: " + (connected ? "the client is in a room" : "not connected"));
            return false;
        }
        lobby = typedLobby ?? TypedLobby.Default;
        PhotonHost.Send(() => { if (connected && room == null) EnterLobby(); });
        return true;
    }

    public static bool LeaveLobby()
    {
        if (!insideLobby) return false;
        PhotonHost.Send(() => insideLobby = false);
        return true;
    }

    internal static void EnterLobby()
    {
        insideLobby = true;
        PhotonHost.Notify("OnJoinedLobby");
        PhotonHost.RoomListChanged();
    }

    /// <summary>The visible rooms of the lobby the client is in.</summary>
    public static RoomInfo[] GetRoomList()
    {
        if (!insideLobby) return new RoomInfo[0];
        return PhotonHost.rooms.Where(r => r.lobby.Same(lobby) && r.visible).ToArray<RoomInfo>();
    }

    /// <summary>Joins the oldest open, visible room with space in the current lobby, else OnPhotonRandomJoinFailed.</summary>
    public static bool JoinRandomRoom()
    {
        if (!MayJoin("JoinRandomRoom")) return false;
        PhotonHost.Send(() =>
        {
            if (!StillMayJoin("JoinRandomRoom")) return;
            Room found = PhotonHost.rooms.FirstOrDefault(r => r.lobby.Same(lobby) && r.open && r.visible && r.hasSpace);
            if (found == null) PhotonHost.Notify("OnPhotonRandomJoinFailed");
            else PhotonHost.Enter(found, local);
        });
        return true;
    }

    /// <summary>Creates and joins a room; a null or empty name gets a generated one, a null lobby means the current lobby.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!MayJoin("CreateRoom")) return false;
        RoomOptions options = roomOptions ?? new RoomOptions();
        TypedLobby where = typedLobby ?? lobby;
        PhotonHost.Send(() =>
        {
            if (!StillMayJoin("CreateRoom")) return;
            if (!string.IsNullOrEmpty(roomName) && PhotonHost.FindRoom(roomName) != null)
            {
                PhotonHost.Notify("OnPhotonCreateRoomFailed");
                return;
            }
            Room created = PhotonHost.NewRoom(roomName, options, where);
            PhotonHost.Notify("OnCreatedRoom");
            PhotonHost.Enter(created, local);
        });
        return true;
    }

    /// <summary>Joins the named room (any lobby, visible or not) when it is open and has space, or creates it in the given lobby.</summary>
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (string.IsNullOrEmpty(roomName))
        {
            Debug.LogError("JoinOrCreateRoom: a room name is required");
            return false;
        }
        if (!MayJoin("JoinOrCreateRoom")) return false;
        RoomOptions options = roomOptions ?? new RoomOptions();
        TypedLobby where = typedLobby ?? lobby;
        PhotonHost.Send(() =>
        {
            if (!StillMayJoin("JoinOrCreateRoom")) return;
            Room existing = PhotonHost.FindRoom(roomName);
            if (existing == null)
            {
                Room created = PhotonHost.NewRoom(roomName, options, where);
                PhotonHost.Notify("OnCreatedRoom");
                PhotonHost.Enter(created, local);
            }
            else if (!existing.open || !existing.hasSpace) PhotonHost.Notify("OnPhotonJoinRoomFailed");
            else PhotonHost.Enter(existing, local);
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (room == null)
        {
            Debug.LogWarning("LeaveRoom: not in a room");
            return false;
        }
        PhotonHost.Send(() => { if (room != null) PhotonHost.Leave(local, false); });
        return true;
    }

    /// <summary>The master client removes a player from the room.</summary>
    public static bool CloseConnection(PhotonPlayer kickPlayer)
    {
        if (!isMasterClient || kickPlayer == null || kickPlayer.room != room)
        {
            Debug.LogError("CloseConnection: only the master client can remove a player of its room");
            return false;
        }
        PhotonHost.Send(() => PhotonHost.Leave(kickPlayer, false));
        return true;
    }

    /// <summary>Instantiates the Resources prefab owned by the local player; each PhotonView on it gets a view ID and the data.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        // The group argument is ignored here, unlike PUN, which uses it for interest groups, and
        // the object is made only in this process rather than sent to the other clients.
        if (room == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate " + prefabName + ": the client is not in a room");
            return null;
        }
        return PhotonHost.Spawn(prefabName, position, rotation, data, local);
    }

    static bool MayJoin(string operation)
    {
        if (connected && room == null) return true;
        Debug.LogError(operation + ": " + (connected ? "the client is already in a room" : "not connected"));
        return false;
    }

    static bool StillMayJoin(string operation)
    {
        if (connected && room == null) return true;
        Debug.LogWarning(operation + " dropped: " + (connected ? "the client is already in a room" : "not connected"));
        return false;
    }

    internal static void ResetClient()
    {
        local = new PhotonPlayer(true, "");
        connecting = connected = insideLobby = false;
        room = null;
        lobby = TypedLobby.Default;
    }
}
