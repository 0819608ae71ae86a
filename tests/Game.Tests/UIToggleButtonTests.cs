using UnityEngine;
using Xunit;

public class UIToggleButtonTests
{
	// Pressed, a toggle button takes the pressed colour; released, it comes back to the toggle colour while
	// on and to the widget's own colour while off, with the toggle mark shown only while on.
	[Fact]
	public void RestColourAfterPressFollowsToggle()
	{
		Engine.Reset();
		var go = new GameObject("btn_music");
		UISprite background = go.AddComponent<UISprite>();
		var button = go.AddComponent<UIToggleButton>();
		button.toggleColor = Color.red;
		button.pressed = new Color(0, 0, 1);
		button.ToggleValue = true;
		Assert.Equal(Color.red, background.color);

		UICamera.Notify(go, "OnPress", true);
		Engine.Run(0.5f);
		Assert.Equal(new Color(0, 0, 1), background.color);
		UICamera.Notify(go, "OnPress", false);
		Engine.Run(0.5f);
		Assert.Equal(Color.red, background.color);

		button.ToggleValue = false;
		Assert.False(button.toggle.enabled);
		UICamera.Notify(go, "OnPress", true);
		Engine.Run(0.5f);
		UICamera.Notify(go, "OnPress", false);
		Engine.Run(0.5f);
		Assert.Equal(Color.white, background.color);
	}
}
