/// <summary>
/// Five upgrade kinds, numbered 0 to 4 in declaration order.
/// </summary>
public enum UpgradesType
{
	LIFE,
	SEED,
	KATA,
	DASH,
	MAGNET
}
