/*
 * Enumerates 38 popup data keys, numbered 0 to 37 in declaration order. They cover text, prices,
 * currencies, character and bonus data, button labels, icons, display switches and two delegate
 * slots.
 */
namespace GamePopup
{
	public enum POPUP_KEY
	{
		ID,
		TYPE,
		ICON,
		TITLE,
		MSG,
		PRICE,
		CURRENCY,
		HAMSTER_DATA,
		SIDEKICK_DATA,
		SIDEKICK_DATA_LIST,
		SCORE,
		SCORE_BONUS,
		COIN,
		COIN_BONUS,
		EXP,
		EXP_BONUS,
		GEM,
		PPL_UNLOCK,
		DAILYBONUSD_ATA,
		BONUS_GOT,
		BONUS_GIVE,
		TIMED_CLOSE,
		SELECTED_INDEX,
		BTN_LABLE,
		ICON_LIST,
		ICON_HEIGHT,
		SHOW_BANNER,
		HIDE_CLOSE,
		BTN_LABLE_LIST,
		DELEGATE_1,
		DELEGATE_2,
		PACKAGE_TYPE,
		TUTORIAL,
		DOUBLE,
		LABLE_LIST,
		CHEST_ID,
		DATA_LIST,
		ICON_ATLAS
	}
}
