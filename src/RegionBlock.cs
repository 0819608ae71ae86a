/*
 * Tells InGameManager when a collider on the player layer enters this block.
 */
using UnityEngine;

public class RegionBlock : SpriteTile
{
	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.layer == (int)LAYER.Player)
		{
			InGameManager.Instance.PlayerEnterRegion(this);
		}
	}
}
