using System;
using UnityEngine;
using Xunit;

public class UITimerLabelTests
{
	// A chest's countdown label shows the time left in real time, also while the game is paused, and the
	// default text when the time is up.
	[Fact]
	public void CountdownRunsWhilePausedAndEndsOnDefaultText()
	{
		Engine.Reset();
		var label = new GameObject("lbl_chestTimer").AddComponent<UILabel>();
		var timer = label.gameObject.AddComponent<UITimerLabel>();
		timer.prefix = "Free in ";
		Time.timeScale = 0;

		timer.SetupTimer(DateTime.UtcNow.AddSeconds(3.9), label, "OPEN");
		Engine.Step();
		Assert.Equal("Free in 00:03", label.text);
		Engine.Run(2.5f);
		Assert.StartsWith("Free in 00:0", label.text);
		Engine.Run(0.6f);
		Assert.Equal("OPEN", label.text);
	}
}
