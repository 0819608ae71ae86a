/*
 * Looks up upgrade and consumable definitions in stats components on the same GameObject and wraps
 * each row in an Upgrades or Consumables object. Row ids are built from enum names: an upgrade id
 * joins the type name and a two-digit level, while a consumable id is the bare type name.
 * Purchases go through the GameSave singleton, which reports the result through the bool callback.
 * GetGameDataStats fills any stats field not set in the inspector and must run before lookups.
 */
using System;
using Google2u;
using UnityEngine;

public class PowerupsManager : MonoBehaviour
{
    public UpgradesStats upgradesStats;
    public ConsumablesStats consumablesStats;
    public InGamePupsStats inGamePupsStats;

    public void GetGameDataStats()
    {
        if (upgradesStats == null)
        {
            upgradesStats = GetComponent<UpgradesStats>();
        }
        if (consumablesStats == null)
        {
            consumablesStats = GetComponent<ConsumablesStats>();
        }
        if (inGamePupsStats == null)
        {
            inGamePupsStats = GetComponent<InGamePupsStats>();
        }
    }

    #region Upgrades
    private string GetUpgradesID(UpgradesType type, int level)
    {
        // For example, a type named X at level 3 gives "X_03"; levels of 100 or more get three
        // digits.
        return Enum.GetName(typeof(UpgradesType), type) + "_" + level.ToString("00");
    }

    public Upgrades GetUpgrades(UpgradesType type, int level)
	{
        var _id = GetUpgradesID(type,level);
		var _row = upgradesStats.GetRow(_id);
		return new Upgrades(_id, _row);
	}
	public Upgrades GetUpgrades(UpgradesType type)
	{
		int level = GameSave.GetInstance().GetUpgradesLevel(type, true);
		return GetUpgrades(type, level);
	}

	public void PurchaseUpgrades(UpgradesType type, GameDelegate.BoolDelegate callback)
	{
		int level = GameSave.GetInstance().GetUpgradesLevel(type, true);
        level++;
        // Checks that the next level exists in the generated row-id enum before saving. Buying
        // past the last defined level therefore reports false without touching the save.
        if (!this.IsUpgradesDefined(type, level))
        {
            callback(false);
            return;
        }
        GameSave.GetInstance().AddUpgradesLevel(type, callback);
	}

    public bool IsUpgradesDefined(UpgradesType type, int level)
    {
        var _id = GetUpgradesID(type, level);
        return Enum.IsDefined(typeof(UpgradesStats.rowIds), _id);
    }
    #endregion Upgrades

    #region Consumables
    public Consumables GetConsumables(ConsumablesType type)
	{
        string _id = Enum.GetName(typeof(ConsumablesType), type);
        var _row = this.consumablesStats.GetRow(_id);
        return new Consumables(_id, _row);
	}

	public void PurchaseConsumables( ConsumablesType type, GameDelegate.BoolDelegate callback)
	{
		GameSave.GetInstance().AddConsumableQty(type, 1, callback);
	}
    #endregion Consumables
}
