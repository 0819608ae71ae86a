/*
 * Base cell for popup lists. It remembers its list index and, when its select button is clicked,
 * plays a click sound and passes that index to OnClickSelect.
 */
using UnityEngine;
using GamePopup;
using Google2u;

public class UIPopupTableCell : MonoBehaviour
{
	public GameDelegate.IntDelegate OnClickSelect;
	public Transform cachedTransform;

	public int index;

	public UIButton btn_select;

	public virtual void SetupCell (int idx)
	{
		index = idx;
	}
	
	protected virtual void OnEnable ()
	{
		EventDelegate.Add (btn_select.onClick, HandleOnClickSelect);
	}
	
	protected virtual void OnDisable ()
	{
		EventDelegate.Remove (btn_select.onClick, HandleOnClickSelect);
	}
	
	protected virtual void HandleOnClickSelect ()
	{
		AudioManager.PlayInGameSFX (AudioManager.SFXClips.BUTTON_CLICK);
		if (OnClickSelect != null)
			OnClickSelect (index);
	}

	
}
