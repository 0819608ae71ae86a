/*
 * Copies one upgrade spreadsheet row into a serializable record holding its level, two values,
 * cost and cost currency, and turns the row's type and cost-type strings into enums.
 */
using Google2u;
using System;
using UnityEngine;
[Serializable]
public class Upgrades
{
    public string id;
    public string name;
    public UpgradesType type;
    public int level;
    public float value1;
    public float value2;
    public string desc;
    public int upgradeCost;
    public GameCurrency currency;
    public string icon;

    public Upgrades(string _id, UpgradesStatsRow _row)
    {
        id = _id;
        name = _row.Name;
        // Enum.Parse throws if the row's type string matches no UpgradesType name.
        type = (UpgradesType)Enum.Parse(typeof(UpgradesType), _row.Type);
        level = _row.Level;
        value1 = _row.Value1;
        value2 = _row.Value2;
        upgradeCost = _row.Cost;
        currency = EnumExtensions.ParseTo<GameCurrency>(_row.CostType);
        desc = _row.Description;
        icon = _row.Icon;
    }
}
