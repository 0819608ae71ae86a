/*
 * Places an obstacle whose moving part starts raised by targetPos. When its trigger is entered,
 * the part slides down to its local origin over tweenDuration seconds.
 */
using UnityEngine;
using System.Collections;

// Moves the target transform back into place on trigger
public class DynamicObstacle : TriggerObstacle
{
	public Transform targetTransform;
	public float tweenDuration;

	public float targetPos;
	public int loopTime;

	public string spName;

	public EasingMode easingMode;
	public EasingType easingType;

	public override void SetTile(TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up * data.y;

		SetSprite(data.info.stringVal);

		// Sets the raised start position. MoveTile begins from wherever the part sits at that
		// moment.
		targetTransform.localPosition = Vector3.up * targetPos;

		isCrashed = false;
	}

	protected override void HandleOnEnterTrigger(Collider2D coll)
	{
		base.HandleOnEnterTrigger(coll);
		PlayTriggerAnimation();
	}

	public void PlayTriggerAnimation()
	{
		StartCoroutine(MoveTile(targetTransform.localPosition, tweenDuration));
	}

	IEnumerator MoveTile(Vector3 startPos, float time)
	{
		float t = 0f;
		float rate = 1f / time;

		while (t < 1f)
		{
			t = t + Time.deltaTime * rate;
			// Vector3.Lerp clamps t, so the last frame, where t passes 1, lands exactly on zero.
			targetTransform.localPosition = Vector3.Lerp(startPos, Vector3.zero, t);
			yield return null;
		}
	}

	public void SetSprite(string pName)
	{
		spName = pName;

		if (!string.IsNullOrEmpty(spName))
		{
			sprite.SetSprite(spName);
		}
	}
}
