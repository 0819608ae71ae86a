/*
 * Copies one spreadsheet row into a serializable consumable record, turning the row's type and
 * cost-type strings into enums.
 */
using Google2u;
using System;
using UnityEngine;
[Serializable]
public class Consumables
{
	public string id;
	public string name;
	public ConsumablesType type;
	public float value;
	public string desc;
	public GameCurrency currency;
	public int cost;
	public string icon;

	public Consumables(string _id, ConsumablesStatsRow _row)
	{
		id = _id;
		name = _row.Name;
		// Enum.Parse throws if the string matches no ConsumablesType name exactly, including case.
		type = (ConsumablesType)Enum.Parse(typeof(ConsumablesType), _row.Type);
		value = _row.Value;
		cost = _row.Cost;
		currency = EnumExtensions.ParseTo<GameCurrency>(_row.CostType);
		desc = _row.Description;
		icon = _row.Icon;
	}
}
