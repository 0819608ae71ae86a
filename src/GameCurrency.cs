/// <summary>
/// Three in-game currencies, numbered 0 to 2 in declaration order.
/// </summary>
public enum GameCurrency
{
	COIN,
	COUPON,
	GEM
}
