// Stand-in for NGUI (outside UI package): the inventory example's item, database, equipment,
// storage and slot classes, written from their callers (EquipItems, EquipRandomItem,
// UIEquipmentSlot, UIStorageSlot, SyncSpriteRenderer). As in the engine, NGUI compiles into the
// scripts' assembly (src/Scripts.csproj), so equipping reaches the kept InvAttachmentPoint.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Head,
		Feet
	}

	public int id;
	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 1;
	/// <summary>The model shown on the matching InvAttachmentPoint while the item is equipped.</summary>
	public GameObject attachment;
}

public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Damaged,
		Worn,
		Plain,
		Sturdy,
		Polished,
		Fine,
		Superior,
		Rare,
		Enchanted,
		Epic,
		Legendary
	}

	public int id;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Plain;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		this.id = id;
		this.baseItem = baseItem;
	}
}

/// <summary>A component holding item definitions; every enabled database is listed.</summary>
public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> databases = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list
	{
		get { return databases.FindAll(d => d != null).ToArray(); }
	}

	void OnEnable() { databases.Add(this); }
	void OnDisable() { databases.Remove(this); }

	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase database in list) {
			InvBaseItem item = database.items.Find(i => i.id == id);
			if (item != null) {
				return item;
			}
		}
		return null;
	}
}

/// <summary>The items worn, one per slot.</summary>
public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	/// <summary>Puts the item in its base item's slot and returns the item it replaced.</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		return item != null && item.baseItem != null ? Replace(item.baseItem.slot, item) : null;
	}

	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem != null && item.baseItem.slot != slot) {
			return item;
		}
		InvGameItem previous = GetItem(slot);
		equipped[slot] = item;
		foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>()) {
			if (point.slot == slot) {
				point.Attach(item != null && item.baseItem != null ? item.baseItem.attachment : null);
			}
		}
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		InvGameItem item;
		return equipped.TryGetValue(slot, out item) ? item : null;
	}
}

/// <summary>A row of storage places addressed by index.</summary>
public class UIItemStorage : MonoBehaviour
{
	readonly List<InvGameItem> items = new List<InvGameItem>();

	public InvGameItem GetItem(int index)
	{
		return index >= 0 && index < items.Count ? items[index] : null;
	}

	/// <summary>Puts the item at the index and returns the one that was there.</summary>
	public InvGameItem Replace(int index, InvGameItem item)
	{
		while (items.Count <= index) {
			items.Add(null);
		}
		InvGameItem previous = items[index];
		items[index] = item;
		return previous;
	}
}

/// <summary>A slot the player clicks: the item the cursor holds and the slot's item change places.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
	/// <summary>The item held by the cursor.</summary>
	public static InvGameItem heldItem;

	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		heldItem = Replace(heldItem);
	}
}

public class UI2DSprite : MonoBehaviour
{
	public Sprite nextSprite;
}

public static class NGUITools
{
	/// <summary>Both ends included.</summary>
	public static int RandomRange(int min, int max)
	{
		return min >= max ? min : UnityEngine.Random.Range(min, max + 1);
	}
}
