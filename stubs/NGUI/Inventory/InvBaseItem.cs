// Stand-in for NGUI's inventory example InvBaseItem: an item template in an InvDatabase (slot and level range).
using System;

[Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

    /// <summary>The item's id inside its database (the low 16 bits of a full item id).</summary>
    public int id16;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}
