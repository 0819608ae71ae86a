public static class FlurryEnum
{
	/// <summary>
	/// The currency names that the analytics events carry, as GameCurrency.GetName() gives them.
	/// </summary>
	public static class CoinType
	{
		public const string COIN = nameof(GameCurrency.COIN);
		public const string GEM = nameof(GameCurrency.GEM);
	}
}
