/*
 * Forwards either trigger enter or trigger exit, chosen by triggerEnter, to two events: first one
 * with no arguments, then one with the collider.
 */
using UnityEngine;

public class TileTrigger : MonoBehaviour
{
	//Trigger either on enter or on exit
	public bool triggerEnter = true;
	/// <summary>
	/// Either event may have no subscribers; each is checked for null before it is raised.
	/// </summary>
	public event GameDelegate.VoidDelegate onTriggerTile;
	public event GameDelegate.Collider2DDelegate onTriggerTileCollider;

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (triggerEnter)
		{
			if (onTriggerTile != null)
			{
				onTriggerTile();
			}

			if (onTriggerTileCollider != null)
			{
				onTriggerTileCollider(coll);
			}
		}
	}

	private void OnTriggerExit2D(Collider2D coll)
	{
		if (!triggerEnter)
		{
			if (onTriggerTile != null)
			{
				onTriggerTile();
			}

			if (onTriggerTileCollider != null)
			{
				onTriggerTileCollider(coll);
			}
		}
	}
}
