// Stand-in for Photon PUN's PhotonView: a view ID and owner for a GameObject, RPCs by name to its [PunRPC] methods, and its OnPhotonSerializeView stream.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour, ICloneState
{
    static readonly Dictionary<int, PhotonView> live = new Dictionary<int, PhotonView>();
    static readonly Dictionary<(Type, string), MethodInfo[]> rpcMethods = new Dictionary<(Type, string), MethodInfo[]>();

    public int viewID { get; private set; }
    /// <summary>The player who instantiated it; null for a view placed in the scene (the master client's).</summary>
    public PhotonPlayer owner { get; private set; }
    public object[] instantiationData { get; private set; }
    public bool isMine { get { return owner != null ? owner == PhotonNetwork.player : PhotonNetwork.isMasterClient; } }

    internal void Prepare(int id, PhotonPlayer player, object[] data)
    {
        viewID = id;
        owner = player;
        instantiationData = data;
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { ((PhotonView)clone).Prepare(viewID, owner, instantiationData); }

    // A view placed in the scene has no ID yet and takes the lowest free scene ID.
    void Awake()
    {
        if (viewID == 0)
        {
            int id = 1;
            while (Find(id) != null) id++;
            viewID = id;
        }
        if (Find(viewID) != null) Debug.LogError("PhotonView ID " + viewID + " of " + name + " is already in use");
        else live[viewID] = this;
    }

    void OnDestroy()
    {
        if (live.TryGetValue(viewID, out PhotonView view) && ReferenceEquals(view, this)) live.Remove(viewID);
    }

    internal static PhotonView Find(int id) { return live.TryGetValue(id, out PhotonView view) && view ? view : null; }

    /// <summary>All runs here at once and goes to the others; Others and MasterClient (when another player is master) only go out.
    /// What goes out is matched here against the receivers (the other clients hold the same objects), as they would.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.inRoom) { Debug.LogWarning("RPC \"" + methodName + "\" not sent: the client is not in a room"); return; }
        bool here = target == PhotonTargets.All || target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient;
        if (!here) Receivers(methodName, parameters, PhotonNetwork.player);
        if (here) Execute(methodName, parameters, PhotonNetwork.player);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (!PhotonNetwork.inRoom) { Debug.LogWarning("RPC \"" + methodName + "\" not sent: the client is not in a room"); return; }
        if (targetPlayer == PhotonNetwork.player) Execute(methodName, parameters, PhotonNetwork.player);
        else Receivers(methodName, parameters, PhotonNetwork.player);
    }

    /// <summary>Calls the [PunRPC] method of that name on each MonoBehaviour of this GameObject whose parameters take the arguments
    /// (a trailing PhotonMessageInfo gets the sender); when none takes them, an error is logged and nothing is called.</summary>
    internal void Execute(string methodName, object[] args, PhotonPlayer sender)
    {
        foreach (var (behaviour, method, callArgs) in Receivers(methodName, args, sender))
        {
            try { method.Invoke(behaviour, callArgs); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    /// <summary>Each MonoBehaviour's first [PunRPC] method of that name that takes the arguments, with its call arguments; when none
    /// takes them, an error naming the RPC is logged.</summary>
    List<(MonoBehaviour, MethodInfo, object[])> Receivers(string methodName, object[] args, PhotonPlayer sender)
    {
        args = args ?? new object[0];
        var info = new PhotonMessageInfo(sender);
        var found = new List<(MonoBehaviour, MethodInfo, object[])>();
        bool named = false;
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo method in RpcMethods(behaviour.GetType(), methodName))
            {
                named = true;
                object[] callArgs = Match(method, args, info);
                if (callArgs == null) continue;
                found.Add((behaviour, method, callArgs));
                break;
            }
        }
        if (found.Count > 0) return found;
        string types = string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name));
        Debug.LogError("RPC \"" + methodName + "\" on PhotonView " + viewID + " (" + name + "): "
            + (named ? "no [PunRPC] method of that name takes (" + types + ")" : "no method of that name is marked [PunRPC]; args (" + types + ")"));
        return found;
    }

    static MethodInfo[] RpcMethods(Type type, string name)
    {
        if (rpcMethods.TryGetValue((type, name), out MethodInfo[] found)) return found;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        var list = new List<MethodInfo>();
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            list.AddRange(t.GetMethods(flags).Where(m => m.Name == name && m.IsDefined(typeof(PunRPC), false)));
        return rpcMethods[(type, name)] = list.ToArray();
    }

    static object[] Match(MethodInfo method, object[] args, PhotonMessageInfo info)
    {
        ParameterInfo[] ps = method.GetParameters();
        bool withInfo = ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
        int count = withInfo ? ps.Length - 1 : ps.Length;
        if (count != args.Length) return null;
        for (int i = 0; i < count; i++)
        {
            Type t = ps[i].ParameterType;
            if (args[i] == null ? t.IsValueType : !t.IsInstanceOfType(args[i])) return null;
        }
        var callArgs = new object[ps.Length];
        Array.Copy(args, callArgs, count);
        if (withInfo) callArgs[count] = info;
        return callArgs;
    }

    /// <summary>Hands the stream to each MonoBehaviour of this GameObject that has OnPhotonSerializeView; false when none has.</summary>
    internal bool Serialize(PhotonStream stream, PhotonPlayer sender)
    {
        bool any = false;
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
        {
            MethodInfo method = EngineHost.FindMethod(behaviour.GetType(), "OnPhotonSerializeView", 2);
            if (method == null || method.GetParameters().Length != 2) continue;
            any = true;
            try { method.Invoke(behaviour, new object[] { stream, new PhotonMessageInfo(sender) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        return any;
    }
}
