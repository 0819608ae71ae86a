/*
 * Places a trigger obstacle and records the animation name taken from the tile data's string
 * value.
 */
using UnityEngine;

// TriggerObstacle with a frame animation name
public class FrameObstacle : TriggerObstacle
{
	public tk2dSpriteAnimator animater;
	public string aniName;

	public override void SetTile(TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up * data.y;

		SetAnimation(data.info.stringVal);

		isCrashed = false;
	}

	protected override void HandleOnEnterTrigger(Collider2D coll)
	{
		base.HandleOnEnterTrigger(coll);
	}

	/// <summary>
	/// Only stores the name; nothing here plays it.
	/// </summary>
	public void SetAnimation(string pName)
	{
		aniName = pName;
	}
}
