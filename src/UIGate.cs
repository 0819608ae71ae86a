/*
 * Animates a gate made of a row of sprites that close one after another and open in reverse order.
 * Close fills each unit and slides it down in turn. Open slides the units back up from the last
 * one to the first, then disables every unit's collider. The isOpen flag is shared by both
 * coroutines, so a call that would repeat the current state finishes at once with its callback.
 * CloseAndReopen chains the two, reporting false when the gate is closed and true when it has
 * reopened.
 */
using System.Collections;
using UnityEngine;

public class UIGate: MonoBehaviour
{
    /// <summary>
    /// Ordered from the first unit to close to the last; each unit needs a Collider component.
    /// </summary>
    public UISprite[] gateUnits;

    bool isOpen;
    
    public void CloseAndReopen(float time, float delay, GameDelegate.BoolDelegate callback)
    {
        // Stops any running close or open so the reset below can start the close from an emptied,
        // open gate.
        StopAllCoroutines();

        resetCateUnit();

        Close(time, delegate() {
            callback(false);
            Open(time, delay, delegate() { callback(true); });
        });
    }
    
    void resetCateUnit()
    {
		isOpen = true;
        for (int i = 0; i < gateUnits.Length; ++i)
        {
            gateUnits[i].fillAmount = 0;
            gateUnits[i].GetComponent<Collider>().enabled = true;
        }
    }
    
    public void Close(float time, GameDelegate.VoidDelegate callback)
    {
        StartCoroutine(CloseGateUnits(time, callback));
    }
    
    IEnumerator CloseGateUnits(float time, GameDelegate.VoidDelegate callback)
    {
		if (gateUnits.Length == 0 || !isOpen)
        {
			if (callback != null)
	            callback();
			
            yield break;
        }
        
		isOpen = false;

        float t = 0;
        // Splits the time evenly across units: a time of 1.5 with 3 units gives each unit 0.5
        // seconds, a rate of 2 per second.
        float rate = 1f / (time / gateUnits.Length);

        int idx = 0;
        float targetFill = 1.0f;

        Vector3 start = Vector3.zero;
		Vector3 end = Vector3.zero;

        end.y = -(gateUnits[idx].height * targetFill);
        
        while (t < 1)
        {
            t += Time.deltaTime * rate;

            gateUnits[idx].cachedTransform.localPosition = Vector3.Lerp(start, end, t);
            gateUnits[idx].fillAmount = Mathf.Lerp(0, targetFill, t);
            
            if (t >= 1 && idx < gateUnits.Length - 1)
            {
                t = 0;
                targetFill = 1;
                
                start.y = gateUnits[idx].cachedTransform.localPosition.y;
                idx++;
                
                // Each next unit ends lower by its height less 4, plus idx; with two units of
                // height 100, the end positions are -100 and then -195.
                end.y -= gateUnits[idx].height - 4;
                end.y += idx;
            }

            yield return null;
        }

		if (callback != null)
            callback();
    }
    
    public void Open(float time, float delay, GameDelegate.VoidDelegate callback)
    {
        StartCoroutine(OpenGateUnits(time, delay, callback));
    }
    
    IEnumerator OpenGateUnits(float time, float delay, GameDelegate.VoidDelegate callback)
    {
		if (gateUnits.Length == 0 || isOpen)
        {
			if (callback != null)
                callback();

            yield break;
        }

        isOpen = true;

        yield return new WaitForSeconds(delay);
        
        float t = 0;
        float rate = 1f / (time / gateUnits.Length);
        
        int idx = gateUnits.Length - 1;
        
        Vector3 start = gateUnits[idx].cachedTransform.localPosition;
        Vector3 end = start;
        
        end.y += gateUnits[idx].height;
        
        float startFill = gateUnits[idx].fillAmount;

        while (t < 1)
        {
            t += Time.deltaTime * rate;
            
            gateUnits[idx].cachedTransform.localPosition = Vector3.Lerp(start, end, t);
            gateUnits[idx].fillAmount = Mathf.Lerp(startFill, 0, t);
            
            if (t >= 1 && idx > 0)
            {
                t = 0;
                
                start.y = gateUnits[idx].cachedTransform.localPosition.y;                
                idx--;
                
                // Starts from the unit's current fill, so a partly closed unit opens from where it
                // is.
                startFill = gateUnits[idx].fillAmount;
                
                end.y += (gateUnits[idx].height * startFill) - 4;
                end.y -= idx;
            }

            yield return null;
        }

        // Colliders are turned off only after the whole gate has opened.
        for (int i = 0; i < gateUnits.Length; ++i)
            gateUnits[i].GetComponent<Collider>().enabled = false;
        
		if (callback != null)
            callback();
    }
}
