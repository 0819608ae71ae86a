/*
 * Base for panels that slide between a shown and a hidden local position through MoveTools, and
 * can show themselves on enable. With addPos both positions are offsets from the local position
 * captured on the first show or hide; otherwise they are absolute. disableMove skips the tween,
 * calls the callback at once and leaves shown unchanged. Otherwise shown is set as soon as the
 * tween starts.
 */
using UnityEngine;

public class UIBoard : MonoBehaviour
{
	public  bool disableMove;
	public  Vector3 boardShowPos;
	public  Vector3 boardHidePos;
	/// <summary>
	/// Captured once and never refreshed, so offsets stay relative to the first position even if a
	/// later call starts mid-tween.
	/// </summary>
	private Vector3 origPos = Vector3.zero;
	public  bool addPos;
	private bool resetOrigPos = true;
	public  bool shown;
	public  bool autoShow;
	public  float tweeningSpeed = 100f;

	public virtual void OnEnable() 
	{ 
		if (autoShow)
		{
			ShowBoard(null);
		}
	}

	public virtual void OnDisable() 
	{				
	}	

	public virtual void ShowBoard(GameDelegate.VoidDelegate callback)
	{
		if (disableMove) 
		{
            if (callback != null)
            {
                callback();
            }
			return;	
		}
		if (addPos)
		{
			if (resetOrigPos)
			{
				origPos = transform.localPosition;
				resetOrigPos = false;
			}
			// For example, origin (0,100,0) with boardShowPos (0,-200,0) targets (0,-100,0).
			Vector3 targetPos = origPos + boardShowPos;
			MoveTools.Instance.MoveToLocalPos(transform, targetPos, tweeningSpeed, false, 0, callback); 
		}
		else
		{
			MoveTools.Instance.MoveToLocalPos(transform, boardShowPos, tweeningSpeed, false, 0, callback); 
		}

		shown = true;
	}

	public virtual void HideBoard(GameDelegate.VoidDelegate callback)
	{
		if (disableMove) 
		{
            if (callback != null)
            {
                callback();
            }
			return;	
		}
		if (addPos)
		{
			if (resetOrigPos)
			{
				origPos = transform.localPosition;
				resetOrigPos = false;
			}
			Vector3 targetPos = origPos + boardHidePos;
			MoveTools.Instance.MoveToLocalPos(transform, targetPos, tweeningSpeed, false, 0, callback); 
		}
		else
		{
			MoveTools.Instance.MoveToLocalPos(transform, boardHidePos, tweeningSpeed, false, 0, callback); 
		}
		shown = false;

	}

}
