using UnityEngine;

/// <summary>
/// Inventory slot designed to equip items when dropped onto it.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// The item that this slot is observing.
	/// </summary>

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the item stored in this slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Returns the item that leaves the slot. With no equipment, the given item comes back
		// unchanged.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
