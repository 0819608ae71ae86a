// Stand-in for NGUI's inventory example scripts, which src's example scripts use: item definitions kept
// in databases (InvDatabase.list holds the enabled ones), items made from them, and an equipment that
// holds one item per slot. UIItemSlot is the base of a slot view that src fills in: its label shows the
// name of the item that it observes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Body }

	public int id;
	public string name;
	public Slot slot;
	public int minItemLevel, maxItemLevel;
}

public class InvGameItem
{
	// The callers draw qualities 0 to 11.
	public enum Quality { }

	public readonly int id;
	public readonly InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel;

	public InvGameItem(int id, InvBaseItem bi)
	{
		this.id = id;
		baseItem = bi;
	}
}

public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> enabledDatabases = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list { get { return enabledDatabases.ToArray(); } }

	void OnEnable() { enabledDatabases.Add(this); }
	void OnDisable() { enabledDatabases.Remove(this); }

	public static InvBaseItem FindByID(int id32)
	{
		return enabledDatabases.SelectMany(d => d.items).FirstOrDefault(i => i.id == id32);
	}
}

public class InvEquipment : MonoBehaviour
{
	[System.NonSerialized]
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	// Puts the item in its slot; returns the item it replaces.
	public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvGameItem previous = GetItem(slot);
		if (item == null) equipped.Remove(slot);
		else equipped[slot] = item;
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) { return equipped.TryGetValue(slot, out InvGameItem item) ? item : null; }
}

public abstract class UIItemSlot : MonoBehaviour
{
	public UILabel label;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void Update() { label.text = observedItem?.baseItem.name ?? ""; }
}
