/*
 * Base for obstacles that report their first collision from the CollisionTransfer to InGameManager
 * and can fly off spinning when crashed. The collider handler is attached only while the object is
 * enabled.
 */
using UnityEngine;
using System.Collections;

// For collider as trigger only and sending collision
public class Obstacle : SpriteTile
{
	public enum ObstaclesType
	{
		Basic = 0,
		StaticObs = 1,
		DynamicObs = 2,
	}

	public CollisionTransfer collTransfer;

	public bool isCrashed;
	public bool sendCollision = true;

	public override void SetTile(TileData pData, Vector3 levelPos)
	{
		base.SetTile(pData, levelPos);
		isCrashed = false;
	}

	public virtual void OnEnable()
	{
		collTransfer.OnAnyColliderEnter += HandleOnAnyColliderEnter;
	}

	public virtual void OnDisable()
	{
		collTransfer.OnAnyColliderEnter -= HandleOnAnyColliderEnter;
	}

	public virtual void Crash()
	{
		PlayCrashAnimation();
	}

	public void PlayCrashAnimation()
	{
		// Moves 100 units right and 20 up over 1 s while turning 720 degrees per second, then
		// calls the CrashAnimationEnd hook.
		StartCoroutine(CrashTile(cachedTransform.localPosition, cachedTransform.localPosition + new Vector3(100f, 20f, 0), 720, 1f));
	}

	IEnumerator CrashTile(Vector3 startPos, Vector3 endPos, float rotateSpeed, float time)
	{
		float t = 0f;
		float rate = 1f / time;

		while (t < 1f)
		{
			t = t + Time.deltaTime * rate;

			cachedTransform.localPosition = Vector3.Lerp(startPos, endPos, t);
			cachedTransform.Rotate(Vector3.back, Time.deltaTime * rotateSpeed);

			yield return null;
		}

		CrashAnimationEnd();
	}


	public virtual void CrashAnimationEnd()
	{

	}

	protected virtual void HandleOnAnyColliderEnter(Collider2D collValue)
	{
		// isCrashed makes each placement report at most once; SetTile clears it.
		if (!isCrashed && sendCollision)
		{
			isCrashed = true;
			InGameManager.Instance.CollideObstacle(this);
		}
	}
}
