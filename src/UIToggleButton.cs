/*
 * A button whose resting color reflects an on/off toggle. SetToggle colors the widget and shows
 * the toggle sprite. SetState's normal case tweens to toggleColor or to the default color,
 * depending on the stored flag.
 */
using UnityEngine;

public class UIToggleButton : UILableButton {
    public UISprite toggle;
    public Color toggleColor;

    /// <summary>
    /// Starts as active, so before any SetToggle call the normal state tweens to toggleColor.
    /// </summary>
    protected bool mIsActive = true;
    public bool ToggleValue {
        get { return mIsActive; }
        set { SetToggle(value); }
    }

    public void SetToggle(bool value) {
        mWidget.color = value ? toggleColor : defaultColor;
        mIsActive = value;
        toggle.enabled = value;
    }

    public override void SetState(State state, bool instant) {
        // The base initialisation runs lazily on the first state request.
        if (!mInitDone) {
            mInitDone = true;
            OnInit();
        }

        // Remember the button's state
        if (mState != state) {
            mState = state;

            // Tween to the new color
            TweenColor tc;

            switch (mState) {
            case State.Hover: tc = TweenColor.Begin(tweenTarget, duration, hover); break;
            case State.Pressed: tc = TweenColor.Begin(tweenTarget, duration, pressed); break;
            case State.Disabled: tc = TweenColor.Begin(tweenTarget, duration, disabledColor); break;
            default: 
                // The normal state follows the toggle flag, so the hover, pressed and disabled
                // colors override the toggle look only while those states last.
                if(mIsActive){
                    tc = TweenColor.Begin(tweenTarget, duration, toggleColor);
                }
                else{
                    tc = TweenColor.Begin(tweenTarget, duration, mDefaultColor);
                }
                break;
            }

            // The 'instant' parameter is used when setting the color for the first time
            if (instant && tc != null) {
                // An instant change jumps to the end color and stops the tween instead of
                // animating.
                tc.value = tc.to;
                tc.enabled = false;
            }
        }
    }//end of method SetState

}
