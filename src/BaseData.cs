public static class BaseData
{
	/// <summary>
	/// Menu sound indices for AudioManager.PlayInGameSFX, from AudioManager.MenuSFXIdx.
	/// </summary>
	public static class INGAME_SFX
	{
		public const int UI_BUTTON_CLICK = (int)AudioManager.MenuSFXIdx.NEXT;
		public const int UI_BUTTON_CONFIRM = (int)AudioManager.MenuSFXIdx.NEXT;
		public const int UI_SHOP = (int)AudioManager.MenuSFXIdx.PURCHASE;
	}
}
