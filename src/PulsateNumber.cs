/*
 * Displays an integer counter that eases toward a target value, formatted with group separators.
 * CurrentNum snaps the display. TargetNum and Add move the target and start PendingToAddCoins only
 * when no count is running; a running count reads targetNum each frame, so it picks up the change.
 * ShowCoinsAnimation can float a tinted +n or -n copy of the label and pulse the label's scale
 * alongside.
 */
using UnityEngine;
using System.Collections;

public class PulsateNumber : MonoBehaviour
{
	public UIWidget widget;
	public UILabel numText;

	public Transform iconTrans;
	public bool showAddNum;
	public bool scaleAnimetion;
	[SerializeField] bool horiAnimation;
	public int CurrentNum {
		set {
			currentNum = value;
			targetNum = value;
			numText.text = ((int)currentNum).ToString ("N0");
		}
		get {
			return (int)currentNum;
		}
	}

	public int TargetNum {
		set {
			if (showAddNum && value - targetNum > 0)
				StartCoroutine (ShowCoinsAnimation ((int)(value - targetNum)));
			targetNum = value;
			if (!finished)
				return;
			StartCoroutine (PendingToAddCoins ());
		}
		get {
			return (int)targetNum;
		}
	}

	public float addTime = 0.5f;
	[SerializeField] float movementOffset = 50f;
	[SerializeField] Color addNumColor = new Color (0f, 1f, 0f);
	[SerializeField] Color subNumColor = new Color (1f, 0f, 0f);

	[SerializeField]
	float targetNum;
	[SerializeField] float currentNum;

	bool finished = true;

	public void Add (int num, float delay = 0.5f)
	{
		targetNum += num;
		// StartCoroutine cannot run on an inactive object, so while hidden the value snaps
		// straight to the target instead.
		if (gameObject.activeSelf) {
			if (showAddNum || scaleAnimetion)
				StartCoroutine (ShowCoinsAnimation (num, delay));
			if (!finished)
				return;
			StartCoroutine (PendingToAddCoins (delay));
		} else {
			currentNum = targetNum;
			numText.text = ((int)currentNum).ToString ("N0");
		}
	}
	#region coroutine functions
	IEnumerator PendingToAddCoins (float delay = 0)
	{
		if (addTime < 0.1f)
			addTime = 0.1f;

		numText.text = ((int)currentNum).ToString ("N0");
		if (delay != 0)
			yield return new WaitForSeconds (delay);
		finished = false;
		float t = 0;
		float rate = 1.0f / addTime;
		while (t < 1) {
			t += Time.deltaTime * rate;
			// Lerping from the current value with a growing t gives an ease-out, and once t
			// reaches 1 the result is exactly targetNum. With addTime 0.5 the rate is 2, so at 60
			// frames per second the count takes about 30 frames.
			currentNum = Mathf.Lerp (currentNum, targetNum, t);
			numText.text = ((int)currentNum).ToString ("N0");
			yield return null;
		}
		finished = true;
	}
	IEnumerator ShowCoinsAnimation (int num, float delay = 0)
	{
		if (num == 0)
			yield break;
		if (addTime < 0.1f)
			addTime = 0.1f;

		float t = 0;
		float rate = 1.0f / addTime;

		UILabel lb = null;
		Vector3 startPos = numText.cachedTransform.localPosition;
		Vector3 endPos = numText.cachedTransform.localPosition;
		Color startColor = Color.white;
		if (showAddNum) {
			Vector3 offset = Vector3.zero;
			if(horiAnimation)
				offset = Vector3.left * movementOffset;
			else
				offset = Vector3.down * movementOffset;

			lb = Instantiate (numText);
			lb.cachedTransform.parent = transform;
			// A gain starts offset below (or to the left) and moves to the label, in addNumColor
			// and drawn behind it. A loss starts at the label and moves away, in subNumColor and
			// drawn in front.
			if (num > 0) {
				startPos += offset;
				startColor = addNumColor;
				lb.text = "+" + num.ToString ("N0");
				lb.depth = lb.depth - 1;
			} else {
				endPos -= offset;
				startColor = subNumColor;
				lb.text = string.Empty + num.ToString ("N0");
				lb.depth = lb.depth + 1;
			}

			lb.color = startColor;
			lb.cachedTransform.localScale = Vector3.one;
			lb.cachedTransform.localPosition = startPos;
		}
		if (delay != 0)
			yield return new WaitForSeconds (delay);
		while (t < 1) {
			t += Time.deltaTime * rate;
			if (showAddNum) {
				lb.cachedTransform.localPosition = Vector3.Lerp (startPos, endPos, t);
				// Subtracting Color.black lowers only alpha, so the copy fades out as t grows.
				lb.color = startColor - Color.black * Mathf.Lerp (0f, 1f, t);
			}
			if (scaleAnimetion) {
				// Lerp clamps the sine's negative halves to scale 1, so over t from 0 to 1 the
				// label pulses up to 1.2 twice.
				numText.cachedTransform.localScale = Vector3.Lerp (Vector3.one, Vector3.one + Vector3.one * 0.2f, Mathf.Sin (t * 12));
			}

			yield return null;
		}
		if (showAddNum) {
			Destroy (lb.cachedGameObject);
		}
	}
	#endregion
}
