// Stand-in for NGUI: tweens. An enabled tween runs from `from` to `to` over `duration` seconds in the frame
// loop (unscaled time unless ignoreTimeScale is off), once: it disables itself at the end, so enabling it
// again plays it again. RealTime is unscaled time.
using UnityEngine;

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public bool ignoreTimeScale = true;
	float mFactor;

	// factor runs from 0 (from) to 1 (to).
	protected abstract void OnUpdate(float factor);

	protected void Restart() { mFactor = 0; }

	void Update()
	{
		mFactor += duration > 0 ? (ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime) / duration : 1;
		if (mFactor >= 1)
		{
			OnUpdate(1);
			mFactor = 0;
			enabled = false;
			return;
		}
		OnUpdate(mFactor);
	}
}

[StandIn]
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

[StandIn]
public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

[StandIn]
public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;

	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}
}

// Tweens the colour of the widget on its object.
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	public Color value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : to; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor)
	{
		value = new Color(Mathf.Lerp(from.r, to.r, factor), Mathf.Lerp(from.g, to.g, factor), Mathf.Lerp(from.b, to.b, factor), Mathf.Lerp(from.a, to.a, factor));
	}

	// Starts a colour tween on go from its current colour; with no duration the colour is set at once.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tc = go.GetComponent<TweenColor>() ?? go.AddComponent<TweenColor>();
		tc.from = tc.value;
		tc.to = color;
		tc.duration = duration;
		tc.Restart();
		tc.enabled = duration > 0;
		if (duration <= 0) tc.value = color;
		return tc;
	}
}
