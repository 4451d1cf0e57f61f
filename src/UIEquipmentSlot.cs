using UnityEngine;

/// <summary>
/// Example script showing how to use a simple item slot UI element. UIItemSlot serves as a base class that is meant to
/// be inherited from. Example implementations of this can be seen in:
/// - UIStorageSlot (storage, player backpack)
/// - UIEquipmentSlot (equipment)
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Without equipment the slot shows nothing, and Replace hands the item back unchanged so the
	/// dragged item is not lost.
	/// </summary>
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Observed item is what actually gets displayed by the item slot.
	/// </summary>

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Item replacement should return the item that was replaced.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
