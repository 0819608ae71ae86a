/*
 * Forwards presses from its listener to onPress together with its index, so one handler can serve
 * many of these. The subscription lasts only while enabled.
 */
using UnityEngine;

public class UIButtonStruct : MonoBehaviour
{
	public int index = -1;
 
	public GameDelegate.IntBoolDelegate onPress;
	public UIButton btn_main;
	public UIEventListener listener;
	public UILabel lb_name;
	public UISprite sp_bg;
	public Collider Collider;

	protected void OnEnable ()
	{
		listener.onPress += OnPressBtn;
	}

	protected void OnDisable ()
	{
		listener.onPress -= OnPressBtn;
	}

	protected virtual void OnPressBtn(GameObject go,bool press){
		if (onPress != null) {
			onPress (index, press);
		}
	}
}
