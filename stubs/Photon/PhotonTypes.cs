// Stand-in for Photon PUN's small types: PhotonTargets, DisconnectCause, LobbyType, TypedLobby, the [PunRPC] attribute, PhotonMessageInfo and PhotonStream.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only three of PUN's targets are here; its buffered and via-server targets are absent in this
/// stub.
/// </summary>
public enum PhotonTargets { All, Others, MasterClient }

/// <summary>
/// Only one cause is here, unlike PUN's enum, which lists many disconnect causes.
/// </summary>
public enum DisconnectCause { ExceptionOnConnect }

public enum LobbyType { Default }

public class TypedLobby
{
    internal static readonly TypedLobby Default = new TypedLobby("", LobbyType.Default);
    public string Name;
    public LobbyType Type;

    public TypedLobby(string name, LobbyType type)
    {
        Name = name ?? "";
        Type = type;
    }

    internal bool Same(TypedLobby other) { return other != null && other.Name == Name && other.Type == Type; }
}

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public class PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    internal PhotonMessageInfo(PhotonPlayer sender) { this.sender = sender; }
}

/// <summary>The values a PhotonView's owner writes (isWriting) or a copy of it reads back, in order.</summary>
public class PhotonStream
{
    readonly List<object> values;
    int next;

    internal PhotonStream(bool write, object[] incoming)
    {
        isWriting = write;
        values = new List<object>(incoming ?? new object[0]);
    }

    public bool isWriting { get; }

    public void SendNext(object value)
    {
        if (isWriting) values.Add(value);
        else Debug.LogError("PhotonStream.SendNext called on a reading stream");
    }

    public object ReceiveNext()
    {
        if (isWriting) { Debug.LogError("PhotonStream.ReceiveNext called on a writing stream"); return null; }
        return next < values.Count ? values[next++] : null;
    }
}
