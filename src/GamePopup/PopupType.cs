/*
 * Twenty-four popup kinds, numbered 0 to 23 in declaration order, from Basic through Rating.
 */
namespace GamePopup
{
	public enum PopupType
	{
		Basic,
		Message,
		Confirm,
		Mission,
		Hamster,
		SideKick,
		Purchase,
		UpgradeHamster,
		UpgradeSideKick,
		Shop,
		Collection,
		DailyBonus,
		Result,
		Option,
		Languages,
		Rank,
		Advance,
		Credits,
		Tutorial,
		Chest,
		HamsterPack,
		SideKickPack,
		ConsumablePack,
		Rating
	}
}
