/// <summary>
/// Menu sound indices for AudioManager.PlayInGameSFX, from AudioManager.MenuSFXIdx.
/// </summary>
public enum SFXSoundId
{
	ui_button = (int)AudioManager.MenuSFXIdx.NEXT,
	ui_back = (int)AudioManager.MenuSFXIdx.BACK
}
