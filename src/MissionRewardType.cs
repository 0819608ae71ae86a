/// <summary>
/// Mission reward currencies, numbered 0 to 2 in declaration order.
/// </summary>
public enum MissionRewardType
{
	COIN,
	GEM,
	COUPON
}
