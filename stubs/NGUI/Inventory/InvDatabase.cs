// Stand-in for NGUI's inventory example InvDatabase: a scene component holding item templates, found by full item id.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour, ICloneState
{
    /// <summary>The database's id, the high bits of the full item ids that point into it.</summary>
    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    /// <summary>The databases in the scene (active ones).</summary>
    public static InvDatabase[] list
    {
        get
        {
            UnityEngine.Object[] found = FindObjectsOfType(typeof(InvDatabase));
            var dbs = new InvDatabase[found.Length];
            for (int i = 0; i < found.Length; i++) dbs[i] = (InvDatabase)found[i];
            return dbs;
        }
    }

    /// <summary>
    /// Finds an item by full id: databaseID << 16 | item id. The item is the one whose id16 is the low 16 bits or,
    /// when none has that id16, the one at that index.
    /// </summary>
    public static InvBaseItem FindByID(int id32)
    {
        int dbID = id32 >> 16, itemID = id32 & 0xFFFF;
        foreach (InvDatabase db in list)
        {
            if (db.databaseID != dbID || db.items == null) continue;
            foreach (InvBaseItem item in db.items) if (item != null && item.id16 == itemID) return item;
            return itemID < db.items.Count ? db.items[itemID] : null;
        }
        return null;
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
