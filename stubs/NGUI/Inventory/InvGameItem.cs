// Stand-in for NGUI's inventory example InvGameItem: one made item, a base item with a quality and a level.
using System;

[Serializable]
public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;
    /// <summary>The full id of the base item (database id << 16 | item id).</summary>
    int mBaseItemID;
    InvBaseItem mBaseItem;

    public InvGameItem(int id, InvBaseItem bi)
    {
        mBaseItemID = id;
        mBaseItem = bi;
    }

    /// <summary>The base item, looked up by id when it was not given.</summary>
    public InvBaseItem baseItem
    {
        get
        {
            if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID);
            return mBaseItem;
        }
    }

    /// <summary>The quality and the base item's name, e.g. "Epic Sword"; null without a base item.</summary>
    public string name { get { return baseItem == null ? null : quality + " " + baseItem.name; } }
}
