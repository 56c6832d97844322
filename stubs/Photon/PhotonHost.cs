// Stand-in for Photon PUN's server side: the in-process rooms and message queue, plus the host's calls that make other players act (tests, example).
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonHost
{
    internal static readonly List<Room> rooms = new List<Room>();
    static readonly List<Action> queue = new List<Action>();
    static readonly List<KeyValuePair<string, object>> callbacks = new List<KeyValuePair<string, object>>();
    static bool roomListChanged;
    static int roomNumber;
    static PhotonRunner runner;

    public static Room CreateRemoteRoom(string name, TypedLobby lobby, int maxPlayers)
    {
        if (FindRoom(name) != null) throw new InvalidOperationException("A room named " + name + " exists");
        return NewRoom(name, new RoomOptions { maxPlayers = maxPlayers }, lobby);
    }

    /// <summary>A remote player joins the room at once; the local client hears of it on the next frame.</summary>
    public static PhotonPlayer AddRemotePlayer(string name, Room room)
    {
        if (!rooms.Contains(room) || !room.open || !room.hasSpace) throw new InvalidOperationException("The room cannot be joined");
        var player = new PhotonPlayer(false, name);
        Enter(room, player);
        return player;
    }

    public static void RemoveRemotePlayer(PhotonPlayer player) { Leave(player, false); }

    public static void SetRemoteProperties(PhotonPlayer player, Hashtable properties) { player.SetCustomProperties(properties); }

    /// <summary>A remote player's PhotonNetwork.Instantiate arriving here: the copy is not the local player's (isMine false).</summary>
    public static GameObject InstantiateAs(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data)
    {
        return Spawn(prefabName, position, rotation, data, owner);
    }

    /// <summary>An RPC from a remote player to a local PhotonView, delivered on the next frame.</summary>
    public static void SendRpcAs(PhotonPlayer sender, int viewId, string method, params object[] args)
    {
        Send(() =>
        {
            PhotonView view = View(viewId);
            if (view == null) Debug.LogError("Received RPC \"" + method + "\" for PhotonView " + viewId + ", which does not exist");
            else view.Execute(method, args, sender);
        });
    }

    /// <summary>Values from the owner of a view, read by the copy's OnPhotonSerializeView on the next frame.</summary>
    public static void Serialize(int viewId, params object[] values)
    {
        Send(() =>
        {
            PhotonView view = View(viewId);
            if (view == null) Debug.LogError("Received serialized values for PhotonView " + viewId + ", which does not exist");
            else view.Serialize(new PhotonStream(false, values), view.owner);
        });
    }

    public static PhotonView View(int viewId) { return PhotonView.Find(viewId); }

    public static void Reset()
    {
        rooms.Clear();
        queue.Clear();
        callbacks.Clear();
        roomListChanged = false;
        roomNumber = 0;
        PhotonNetwork.ResetClient();
    }

    internal static void Send(Action operation)
    {
        queue.Add(operation);
        EnsureRunner();
    }

    internal static void Notify(string callback, object arg = null)
    {
        callbacks.Add(new KeyValuePair<string, object>(callback, arg));
        EnsureRunner();
    }

    internal static void RoomListChanged() { roomListChanged = true; }

    static void EnsureRunner()
    {
        if (runner) return;
        var go = new GameObject("PhotonMono");
        UnityEngine.Object.DontDestroyOnLoad(go);
        runner = go.AddComponent<PhotonRunner>();
    }

    internal static Room FindRoom(string name) { return rooms.FirstOrDefault(r => r.name == name); }

    internal static Room NewRoom(string name, RoomOptions options, TypedLobby lobby)
    {
        while (string.IsNullOrEmpty(name) || FindRoom(name) != null) name = "room" + ++roomNumber;
        var room = new Room(name, options, lobby ?? TypedLobby.Default);
        rooms.Add(room);
        RoomListChanged();
        return room;
    }

    internal static void Enter(Room room, PhotonPlayer player)
    {
        player.ID = ++room.lastActor;
        player.room = room;
        room.players.Add(player);
        RoomListChanged();
        if (player.isLocal)
        {
            PhotonNetwork.room = room;
            PhotonNetwork.insideLobby = false;
            Notify("OnJoinedRoom");
        }
        else if (room == PhotonNetwork.room) Notify("OnPhotonPlayerConnected", player);
    }

    /// <summary>A player leaves its room; an empty room closes. The local player goes back to the lobby unless it is disconnecting.</summary>
    internal static void Leave(PhotonPlayer player, bool disconnecting)
    {
        Room room = player.room;
        if (room == null) return;
        PhotonPlayer master = room.masterClient;
        room.players.Remove(player);
        player.room = null;
        if (room.players.Count == 0) rooms.Remove(room);
        RoomListChanged();
        if (player.isLocal)
        {
            PhotonNetwork.room = null;
            player.ID = -1;
            if (disconnecting) return;
            Notify("OnLeftRoom");
            Send(() => { if (PhotonNetwork.connected && PhotonNetwork.room == null && !PhotonNetwork.insideLobby) PhotonNetwork.EnterLobby(); });
        }
        else if (room == PhotonNetwork.room)
        {
            Notify("OnPhotonPlayerDisconnected", player);
            if (master == player) Notify("OnMasterClientSwitched", room.masterClient);
        }
    }

    internal static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, object[] data, PhotonPlayer owner)
    {
        var prefab = Resources.Load(prefabName) as GameObject;
        PhotonView[] views = prefab != null ? prefab.GetComponentsInChildren<PhotonView>(true) : new PhotonView[0];
        if (views.Length == 0)
        {
            Debug.LogError("PhotonNetwork.Instantiate: the prefab \"" + prefabName + "\" has no PhotonView");
            return null;
        }
        // The prefab's views carry the instance's IDs, owner and data into the copy (so they hold during Awake), then are cleared.
        foreach (PhotonView view in views) view.Prepare(AllocateViewId(owner), owner, data);
        GameObject go;
        try { go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation); }
        finally { foreach (PhotonView view in views) view.Prepare(0, null, null); }
        var info = new PhotonMessageInfo(owner);
        foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            if (behaviour) EngineHost.Call(behaviour, "OnPhotonInstantiate", info);
        return go;
    }

    static int AllocateViewId(PhotonPlayer owner)
    {
        int id;
        do id = owner.ID * 1000 + ++owner.lastViewNumber; while (PhotonView.Find(id) != null);
        return id;
    }

    /// <summary>One network tick: the queued requests and messages, then the callbacks they raised, then a room list update.</summary>
    internal static void Flush()
    {
        Action[] due = queue.ToArray();
        queue.Clear();
        foreach (Action operation in due)
        {
            try { operation(); }
            catch (Exception e) { Debug.LogException(e); }
        }
        KeyValuePair<string, object>[] raised = callbacks.ToArray();
        callbacks.Clear();
        foreach (var callback in raised) Broadcast(callback.Key, callback.Value);
        if (roomListChanged)
        {
            roomListChanged = false;
            if (PhotonNetwork.insideLobby) Broadcast("OnReceivedRoomListUpdate", null);
        }
    }

    /// <summary>Calls the callback by name on every MonoBehaviour of the active GameObjects.</summary>
    static void Broadcast(string callback, object arg)
    {
        foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
        {
            var behaviour = (MonoBehaviour)found;
            if (behaviour && behaviour.gameObject.activeInHierarchy) EngineHost.Call(behaviour, callback, arg);
        }
    }
}

/// <summary>The hidden object that runs the network tick every frame.</summary>
sealed class PhotonRunner : MonoBehaviour
{
    void Update() { PhotonHost.Flush(); }
}
