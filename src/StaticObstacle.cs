/*
 * Places an obstacle with a sprite and a collider height taken from the tile data.
 */
using UnityEngine;

/* @ GOAL: Custom tile static obstacle which the tile has custom height
 * Square collider
 */
public class StaticObstacle : Obstacle
{
	public float height;
	public string spName;

	public override void SetTile(TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up * data.y;

		SetHeight(data.info.floatVal);
		SetSprite(data.info.stringVal);

		isCrashed = false;
	}

	private void SetHeight(float pVal)
	{
		height = pVal;

		Vector2 newSize = collTransfer.cachedCollider.size;
		newSize.y = height;
		collTransfer.cachedCollider.size = newSize;

		Vector2 newOffset = collTransfer.cachedCollider.offset;
		// Offsetting by half the height keeps the bottom at local y 0: height 4 gives size 4 and
		// offset 2, spanning 0 to 4.
		newOffset.y = height / 2f;
		collTransfer.cachedCollider.offset = newOffset;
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
