// Stand-in for NGUI's EventDelegate: a script's method that the inspector names (a tween's On Finished), called by name.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
            if (del.target != null) EngineHost.Call(del.target, del.methodName, null);
    }
}
