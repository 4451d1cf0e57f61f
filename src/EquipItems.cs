using UnityEngine;

/// <summary>
/// This script can be placed on the parent of any NGUI widget collider, and items will be attached at the start.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Find the equipment
			InvEquipment eq = GetComponent<InvEquipment>();
			// Adds an InvEquipment when absent so equipped items always have a target.
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// Random.Range with ints excludes the upper bound, so quality is drawn from 0 to 11.
			int choiceCount = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(id);

				if (bi != null)
				{
					InvGameItem gi = new InvGameItem(id, bi);
					gi.quality = (InvGameItem.Quality)Random.Range(0, choiceCount);
					gi.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(gi);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Runs once: the component removes itself even when nothing was equipped.
		Destroy(this);
	}
}
