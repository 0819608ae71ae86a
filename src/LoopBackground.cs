/*
 * Scrolls one background layer of side-by-side copies of a sprite to the left, wrapping by one
 * sprite width so it appears endless. SetBackground lays out the copies and, if autoStart is set,
 * starts a per-frame coroutine. SetMoveTime instead sets the offset directly from a time value.
 * charSpeed scales the speed unless ignoreSpeedFactor is set.
 */
using UnityEngine;
using System.Collections;

public class LoopBackground : MonoBehaviour
{
	[SerializeField]
	tk2dSprite[] spBackgroundList;
	
	[SerializeField]
	float bgLayerLoopSpeed; // default background movement amount per sec
	
	[SerializeField]
	float bgWidth;
	
	[SerializeField]
	bool startLoop;

	public bool playAnimation = false;

	public Transform cachedTransform;

	public bool ignoreSpeedFactor = false;
	public float charSpeed = 1;
	public bool autoStart = true;

	public void SetBackground(tk2dSpriteCollectionData scData, int id, int zOrder, float speed)
	{
		StopAllCoroutines();
		cachedTransform.localPosition = Vector3.zero;

		for (int i = 0; i < spBackgroundList.Length; ++i)
		{
			spBackgroundList[i].gameObject.SetActive(true);
			spBackgroundList[i].SetSprite(scData, id);
			
			if(i == 0)
				bgWidth = spBackgroundList[0].CurrentSprite.GetUntrimmedBounds().size.x;

			spBackgroundList[i].SortingOrder = zOrder;
			spBackgroundList[i].transform.localPosition = Vector3.right * (bgWidth * i);
		}

		bgLayerLoopSpeed = speed;

		ResetBGPos();
		
		if (autoStart)
			StartTween();
	}

	void ResetBGPos()
	{
		for (int i = 0; i < spBackgroundList.Length; ++i)
		{
			// The layer position is reset only when every copy is active.
			if (!spBackgroundList[i].gameObject.activeSelf)
				return;
		}
		
		cachedTransform.localPosition = Vector3.zero;
	}
	
	public void SetColor(Color color)
	{
		for (int i = 0; i < spBackgroundList.Length; ++i)
			spBackgroundList[i].color = color;
	}

	public void Disable()
	{
		// Clearing playAnimation ends the scroll coroutine on its next frame.
		playAnimation = false;
		for (int i = 0; i < spBackgroundList.Length; ++i)
		{
				spBackgroundList[i].gameObject.SetActive(false);
		}
	}

	void StartTween()
	{
		PlayBackgroundAnimation();
	}
	
	void PlayBackgroundAnimation()
	{
		// A speed of 0 starts no scrolling.
		if (bgLayerLoopSpeed == 0)
			return;
		
		StartCoroutine(MoveBackground());
	}

	public void SetMoveTime(float time)
	{
		Vector3 pos = cachedTransform.localPosition;

		// The offset is absolute: time 3 at speed -2 gives x of -6, wrapped once if it passes a
		// full width.
		if (ignoreSpeedFactor)
			pos.x = time * bgLayerLoopSpeed;
		else
			pos.x = time * bgLayerLoopSpeed * charSpeed;

		if (pos.x <= -bgWidth)
		{
			pos.x += bgWidth;
		}
		
		cachedTransform.localPosition = pos;
	}
	
	IEnumerator MoveBackground()
	{
		Vector3 currentPos = cachedTransform.localPosition;
		playAnimation = true;
	
		while (playAnimation)
		{
			if (ignoreSpeedFactor)
				currentPos.x -= Time.deltaTime * bgLayerLoopSpeed;
			else
				currentPos.x -= Time.deltaTime * bgLayerLoopSpeed * charSpeed;
			
			// Wrapping by one width keeps x within a tile: with width 10, an x of -10.3 becomes
			// -0.3.
			if (currentPos.x <= -bgWidth)
			{
				currentPos.x += bgWidth;
			}
			cachedTransform.localPosition = currentPos;

			yield return null;
		}
	}

}
