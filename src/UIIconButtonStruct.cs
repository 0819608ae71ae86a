/*
 * Extends the button struct with a sub label and an icon sprite.
 */
using UnityEngine;

public class UIIconButtonStruct : UIButtonStruct {
	public UILabel lb_sub;
	public UISprite sp_icon;
}
