/*
 * Shows a countdown until expireTime, compared with UtcNow, and then replaces it with defText.
 * SetupTimer must run first because it sets the label that both handlers write to. It starts one
 * delayed call that refreshes the text on every update and resets the text when it fires.
 */
using System;
using DG.Tweening;

public class UITimerLabel : UnityEngine.MonoBehaviour
{
	public void SetupTimer(System.DateTime expireTime, UILabel label, string defText = "")
	{
		this._timerLabel = label;
		this._expireTime = expireTime;
		this._defText = defText;
		// The int cast truncates toward zero, so 0.9 seconds left counts as 0 and expires at once.
		int secondsLeft = (int)(this._expireTime - DateTime.UtcNow).TotalSeconds;
		if (this._delayedCallTween != null)
		{
			// Kill the earlier timer so only one tween writes to the label.
			this._delayedCallTween.Kill(false);
		}
		if (secondsLeft > 0)
		{
			// The true argument makes the delay ignore Unity's time scale.
			this._delayedCallTween = DOVirtual.DelayedCall((float)secondsLeft, new TweenCallback(this.HandleChestExpired), true).OnUpdate(delegate()
			{
				this.HandleOnChestTimeUpdate();
			});
			return;
		}
		this.HandleChestExpired();
	}

	private void HandleOnChestTimeUpdate()
	{
		int secondsLeft = (int)(this._expireTime - DateTime.UtcNow).TotalSeconds;
		// The text is minutes:seconds with minutes uncapped; 3725 seconds gives "62:05".
		this._timerLabel.text = this.prefix + (secondsLeft / 60).ToString("00") + ":" + (secondsLeft % 60).ToString("00");
	}

	private void HandleChestExpired()
	{
		this._delayedCallTween = null;
		this._timerLabel.text = this._defText;
	}

	private UILabel _timerLabel;

	private DateTime _expireTime;

	private Tween _delayedCallTween;

	private string _defText;

	public string prefix = string.Empty;
}
