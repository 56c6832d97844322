/*
 * On click, equips the attached InvEquipment with a random item from the first InvDatabase entry's
 * list, with random quality and level; it does nothing without equipment or when that list is
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Example script showing how to equip an item on click.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		List<InvBaseItem> list = InvDatabase.list[0].items;
		if (list.Count == 0) return;

		int maxQuality = 12;

		int index = Random.Range(0, list.Count);
		InvBaseItem baseItem = list[index];

		InvGameItem item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
