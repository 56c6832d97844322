// Stand-in for NGUI's inventory example UIItemSlot: a slot that shows an item and swaps it with the one being dragged on click.
using System;
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour, ICloneState
{
    /// <summary>Shows the slot's item name (empty when the slot is empty).</summary>
    public UILabel label;

    /// <summary>The item picked up from a slot and not yet put down anywhere.</summary>
    public static InvGameItem draggedItem { get; private set; }

    /// <summary>The item the slot shows.</summary>
    protected abstract InvGameItem observedItem { get; }

    /// <summary>Puts the item in the slot and returns the one taken out (the same item when the slot refuses it).</summary>
    protected abstract InvGameItem Replace(InvGameItem item);

    /// <summary>A click puts the dragged item down here and picks up what was here, or picks up this slot's item.</summary>
    void OnClick()
    {
        if (draggedItem != null) draggedItem = Replace(draggedItem);
        else if (observedItem != null) draggedItem = Replace(null);
        Refresh();
    }

    void Update() { Refresh(); }

    void Refresh()
    {
        if (label == null) return;
        InvGameItem item = observedItem;
        label.text = item != null ? item.name : "";
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
