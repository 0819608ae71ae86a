/*
 * A UIButton that also holds references to its label and icon sprite.
 */
using UnityEngine;

public class UILableButton : UIButton
{
	public UILabel label;
	public UISprite icon;
}
