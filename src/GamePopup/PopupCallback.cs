/*
 * Popup callback that receives the popup id, its current PopupState and an int return value.
 */
namespace GamePopup
{
	public delegate void PopupCallback(int id, PopupState state, int returnVal);
}
