/// <summary>
/// Five consumable kinds, numbered 0 to 4 in declaration order.
/// </summary>
public enum ConsumablesType
{
	RESURRECT,
	ADDLIFE,
	PUPSEX,
	DASHSTART,
	EXTRAEXP
}
