/*
 * Popup lifecycle stages from InQueue through Disappear, plus EventTrigged, numbered 0 to 6.
 */
namespace GamePopup
{
	public enum PopupState
	{
		InQueue,
		Popping,
		OnTop,
		Covered,
		Closing,
		Disappear,
		EventTrigged
	}
}
