public static class AudioEnum
{
	/// <summary>
	/// Menu sound indices for AudioManager.PlayInGameSFX, from AudioManager.MenuSFXIdx.
	/// </summary>
	public enum Audio
	{
		ButtonClick = (int)AudioManager.MenuSFXIdx.NEXT,
		ReceiveReward = (int)AudioManager.MenuSFXIdx.COIN,
		CollectReward = (int)AudioManager.MenuSFXIdx.GOT_REWARD
	}
}
