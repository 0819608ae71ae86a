/*
 * Draws a time bar. SetMaxTime fixes the full width in pixels, then each UpdateTime call sizes the
 * main fill from a 0 to 1 fraction and moves the cursor to its end. An optional extra segment,
 * sized from a second fraction of the same full width, starts at that cursor. It pushes the cursor
 * further right and can widen the frame to include it.
 */
using UnityEngine;

public class TimeLifeBar : MonoBehaviour
{
	public UIPanel timerPanel;
	public float barScale = 1;
	public UISprite lifeIcon;
	public UISprite frameSp;
	public UISprite bgSp;
	public UISprite valSp;
	public UISprite valEffectSp;
	public UISprite exValSp;
	public Transform exValSpTrans;
	public Transform cursorTrans;
	public int barMaxWidth;
	public bool updataFrameSizeForExVal = false;
	public bool fillMode = false;
    public bool barEffect = false;
    public TweenAlpha barTweener = null;

    public int frameEdgeSize = 1;

    public float Value
    {
		get { return currentValue; }
	}

	float currentValue;
	Vector3 cursorPos;

    public void ActiveBarTween(bool state)
    {
        barTweener.enabled = state;
        valEffectSp.alpha = 0;
    }

    public void SetMaxTime (float width, float scale)
	{
		barScale = scale;
		// Truncated to whole pixels: width 200 at scale 1.5 gives 300.
		barMaxWidth = (int)(width * barScale);
		currentValue = 1;
		valSp.width = barMaxWidth;
		if (frameSp != null) {
            frameSp.width = barMaxWidth + frameEdgeSize;
		}
	}

	public void UpdateTime (float timeVal, float exTimeVal)
	{
		cursorPos = cursorTrans.localPosition;
		if (fillMode) {
			valSp.fillAmount = timeVal;
            if(barEffect)
            {
                valEffectSp.fillAmount = timeVal;
            }
            // Fill mode keeps the sprite's width and cuts only its fill amount, so the cursor sits
            // at that fraction of the width.
            cursorPos.x = valSp.width * timeVal;
		} else {
			valSp.width = (int)(timeVal * barMaxWidth);
            if(barEffect)
            {
                valEffectSp.width = (int)(timeVal * barMaxWidth);

            }
			cursorPos.x = valSp.width;
		}
		if (exTimeVal > 0) {
			exValSp.enabled = true;
			exValSp.width = (int)(exTimeVal * barMaxWidth);
			exValSpTrans.localPosition = cursorPos;
			if (updataFrameSizeForExVal) {
                frameSp.width = barMaxWidth + exValSp.width + frameEdgeSize;
			}
			cursorPos.x += exValSp.width;
		} else if (exValSp.enabled) {
			// The frame shrinks back and the segment hides only on the first update after the
			// extra time drops to zero.
			if (updataFrameSizeForExVal) {
                frameSp.width = barMaxWidth + frameEdgeSize;
			}
			exValSp.enabled = false;
		}
		cursorTrans.localPosition = cursorPos;
	}
}
