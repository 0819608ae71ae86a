using UnityEngine;


/* @ Goal: an obstacle that has a trigger collider.
 * Send collision
 * Raise an event on trigger
 */
public class TriggerObstacle : Obstacle
{
	public CollisionTransfer trigger;
	public float triggerDistance;

	public override void SetTile(TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up * data.y;

		// The handler is removed first, so setting up an enabled tile again keeps one subscription.
		trigger.OnAnyColliderEnter -= HandleOnEnterTrigger;
		trigger.OnAnyColliderEnter += HandleOnEnterTrigger;

		SetTriggerDistance(data.info.floatVal);

		isCrashed = false;
	}

	public override void OnEnable()
	{
		base .OnEnable();
		trigger.OnAnyColliderEnter += HandleOnEnterTrigger;
	}

	public override void OnDisable()
	{
		base .OnDisable();
		trigger.OnAnyColliderEnter -= HandleOnEnterTrigger;
	}

	protected virtual void HandleOnEnterTrigger(Collider2D coll)
	{
		// The main collider only reports collisions after the trigger is entered, and only if
		// sendCollision is set.
		collTransfer.checkCollision = sendCollision;
	}

	/// <summary>
	/// floatVal shifts the trigger sideways, deciding how far ahead of the obstacle it fires.
	/// </summary>
	public void SetTriggerDistance(float floatVal)
	{
		Vector2 newOffset = trigger.cachedCollider.offset;
		newOffset.x = floatVal;

		trigger.cachedCollider.offset = newOffset;
	}
}
