using UnityEngine;

/// <summary>
/// Example script that demonstrates how to add an item to the Equipment setup.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Get a list of all known items
		System.Collections.Generic.List<InvBaseItem> items = InvDatabase.list[0].items;

		// With an empty list the index would be 0, and items[0] would throw.
		if (items.Count == 0) return;

		// Choose a random item ID
		int choiceCount = 12;

		// Create a basic item and immediately equip it
		int itemIndex = Random.Range(0, items.Count);
		InvBaseItem bi = items[itemIndex];
		// The index in the first database's list is passed as the item ID.
		InvGameItem gi = new InvGameItem(itemIndex, bi);
		gi.quality = (InvGameItem.Quality)Random.Range(0, choiceCount);
		gi.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(gi);
	}
}
