// Stand-in for NGUI's inventory example InvEquipment: the items a character wears, one per slot.
using System;
using UnityEngine;

public class InvEquipment : MonoBehaviour, ICloneState
{
    [SerializeField] InvGameItem[] mItems;

    /// <summary>Puts the item in the slot and returns what was there. An item of another slot is refused and returned.</summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None) return item;
        InvBaseItem bi = item != null ? item.baseItem : null;
        if (item != null && (bi == null || bi.slot != slot)) return item;
        int index = (int)slot - 1;
        int count = Enum.GetValues(typeof(InvBaseItem.Slot)).Length - 1;
        if (mItems == null || mItems.Length < count) Array.Resize(ref mItems, count);
        InvGameItem prev = mItems[index];
        mItems[index] = item;
        return prev;
    }

    /// <summary>Wears the item in its base item's slot and returns the item it replaced.</summary>
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null) return null;
        InvBaseItem bi = item.baseItem;
        if (bi == null)
        {
            Debug.LogWarning("Can't equip \"" + item.name + "\": it has no base item");
            return item;
        }
        return Replace(bi.slot, item);
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        int index = (int)slot - 1;
        return mItems != null && index >= 0 && index < mItems.Length ? mItems[index] : null;
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
