/*
 * Adds a sprite to Tile and sets it from the tile data's string value on placement.
 */
using UnityEngine;

// Has a tk2dSprite
public class SpriteTile : Tile
{
	public tk2dSprite sprite;

	public override void SetTile(TileData pData, Vector3 levelPos)
	{
		base.SetTile(pData, levelPos);
		sprite.SetSprite(pData.info.stringVal);
	}

	public virtual void SetSpriteData(tk2dSpriteCollectionData currentSpColData)
	{
		// Swaps to another sprite collection while keeping the current sprite's name.
		if (sprite != null && !sprite.UsesSpriteCollection(currentSpColData))
		{
			sprite.SetSprite(currentSpColData, sprite.CurrentSprite.name);
		}
	}
}
