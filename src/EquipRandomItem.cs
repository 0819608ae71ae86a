using UnityEngine;

/// <summary>
/// Example script showing how the OnClick event can be used to generate and equip a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Only the first database is used, and it must exist.
		var database = InvDatabase.list[0].items;
		if (database.Count == 0) return;

		int qualityMax = 12;

		// The upper bound is exclusive, so the index stays valid. That index also serves as the
		// item's ID.
		int random = Random.Range(0, database.Count);
		InvBaseItem baseItem = database[random];
		InvGameItem newItem = new InvGameItem(random, baseItem);
		newItem.quality = (InvGameItem.Quality)Random.Range(0, qualityMax);
		newItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(newItem);
	}
}
