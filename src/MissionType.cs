/// <summary>
/// Eight mission goals, numbered 0 to 7 in declaration order.
/// </summary>
public enum MissionType
{
	RunDistance,
	DestroyObs,
	JumpTime,
	ReachKata,
	DestroyBuilding,
	EatPeople,
	CollectCoins,
	CollectSeeds
}
