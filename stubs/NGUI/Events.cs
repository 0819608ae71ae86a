// Stand-in for NGUI: event delivery. There is no touch screen: the start and the tests deliver a touch with
// UICamera.Notify(go, "OnPress", true), Notify(go, "OnPress", false) and Notify(go, "OnClick", null), which
// send NGUI's messages to an active object; UIButtonColor, UIButton, UIEventListener and UIEventTrigger
// turn them into colour states, EventDelegate lists and delegates. UICamera.current is the UI camera last
// enabled.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> enabledCameras = new List<UICamera>();

	public static UICamera current { get { return enabledCameras.Count == 0 ? null : enabledCameras[enabledCameras.Count - 1]; } }

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	void OnEnable() { enabledCameras.Add(this); }
	void OnDisable() { enabledCameras.Remove(this); }
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate found = list.Find(d => d.callback == callback);
		if (found != null) return found;
		var ev = new EventDelegate(callback);
		list.Add(ev);
		return ev;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (!list.Contains(ev)) list.Add(ev);
	}

	// Matches by method and target, as a method group gives a new delegate at every call.
	public static bool Remove(List<EventDelegate> list, Callback callback) { return list.RemoveAll(d => d.callback == callback) > 0; }
	public static bool Remove(List<EventDelegate> list, EventDelegate ev) { return list.Remove(ev); }

	// A handler may change the list while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.callback?.Invoke();
	}
}

// Colours its target's widget by state: pressed while a touch is down, normal otherwise.
public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	// A property, so that it gets no placeholder: a button colours itself unless told otherwise.
	public GameObject tweenTarget { get; set; }
	public Color hover = Color.white, pressed = Color.white, disabledColor = Color.white;
	public float duration = 0.2f;

	protected Color mDefaultColor;
	protected bool mInitDone;
	protected UIWidget mWidget;
	protected State mState;

	public Color defaultColor
	{
		get
		{
			if (!mInitDone) OnInit();
			return mDefaultColor;
		}
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	void Awake() { if (!mInitDone) OnInit(); }

	void OnPress(bool isPressed) { if (enabled) SetState(isPressed ? State.Pressed : State.Normal, false); }

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		if (mState == state) return;
		mState = state;
		Color[] colors = { mDefaultColor, hover, pressed, disabledColor };
		TweenColor tc = TweenColor.Begin(tweenTarget, duration, colors[(int)state]);
		if (instant)
		{
			tc.value = tc.to;
			tc.enabled = false;
		}
	}
}

[StandIn]
public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string disabledSprite;
	string mNormalSprite;

	// The sprite shown at rest: set, it shows on the button's sprite.
	public string normalSprite
	{
		get
		{
			if (!mInitDone) OnInit();
			return mNormalSprite;
		}
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mWidget is UISprite sprite) sprite.spriteName = value;
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		if (mWidget is UISprite sprite && mNormalSprite == null) mNormalSprite = sprite.spriteName;
	}

	void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

[StandIn]
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() { onClick?.Invoke(gameObject); }
	void OnPress(bool isPressed) { onPress?.Invoke(gameObject, isPressed); }
}

[StandIn]
public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>(), onPress = new List<EventDelegate>(), onRelease = new List<EventDelegate>();

	void OnClick() { EventDelegate.Execute(onClick); }
	void OnPress(bool isPressed) { EventDelegate.Execute(isPressed ? onPress : onRelease); }
}
