using UnityEngine;

/// <summary>
/// Example script showing how to use a simple item slot UI element.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Without storage the slot shows nothing, and Replace returns the item, refusing the swap.
	/// </summary>
	public UIItemStorage storage;
	public int slot;

	/// <summary>
	/// Observed item is what actually gets displayed by the item slot.
	/// </summary>

	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Item replacement should return the item that was replaced.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
