/*
 * Runs once at start to equip the listed items. It adds an InvEquipment if the object has none,
 * then equips an item for each ID that InvDatabase resolves, with random quality and level, and
 * logs a warning for each ID it cannot resolve.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to add items to the inventory.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int index = itemIDs[i];

				InvBaseItem baseItem = InvDatabase.FindByID(index);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(index, baseItem);
					// Random.Range with int bounds excludes the upper bound, so quality is cast
					// from a value of 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + index);
			}
		}
		// Runs even when itemIDs is null or empty, so the component removes itself and never
		// repeats this setup.
		Destroy(this);
	}
}
