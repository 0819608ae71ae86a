/*
 * Places a pickup tile whose kind, subtype, id and path motion are packed into one integer from
 * the tile data. Contact with the player's attract layer picks it up. Contact with the magnet
 * range layer asks InGameManager to pull it, after which PlayMagneticAnimation drags it toward a
 * target. An optional path coroutine moves it until it is pulled or starts disappearing, and the
 * pulled and disappear flags stop the other routines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/* @ Goal: power ups and seed
 * pickup
 * OnTriggerEnter2D
 * onTrigger -> if magnet, move to player
 */
public class PowerUps : SpriteTile
{
	public enum PowerUpsType
	{
		SEED = 1,
		COIN = 2,
		DASH = 3,
		MAGNET = 4,
		RANDOM = 5,
		KATA_BOUNS = 6,
		LIFE = 7,
		TIMEFREEZE = 8,
		RAIN = 9,
		R_CHAR = 10,
		DASH_SK = 11,
		MAGNET_SK = 12,
	}

	public enum PowerUpsSubType
	{
		A = 1,
		B = 2,
		C = 3,
		D = 4,
		E = 5,
		F = 6,
	}

	[SerializeField]
	private tk2dSpriteAnimator animater;
	public CircleCollider2D cachedCollider;

	public PowerUpsType type;
	public PowerUpsSubType sType;

	public int igpID;
	public float value;

	public bool inTunnel;
	public bool antiMagnetic;

	public float magnetMoveTime = 1f;
	public float magnetMoveTimeDash = 0.5f;
	private float pullVal = 10f;

	protected bool pulled;
	protected bool disappear;

	private Transform magnetTran;

	public PathMoveManager.PathType moveType;
	public float pathScale;
	public float speed;
	public bool loop;
	public bool pinpong;

	public override void SetTile(TileData pData, Vector3 levelPos)
	{
		data = pData;

		cachedTransform.localScale = Vector3.one;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up * data.y;

		cachedCollider.enabled = true;

		SetType(pData);

		pulled = false;
		disappear = false;
		// A positive float value marks a power-up inside a tunnel; LoadTileData writes it back as
		// 1 or -1.
		inTunnel = pData.info.floatVal > 0f;

		MoveOnPath(null);
	}

	public void SetTileWithFixedPosition(TileData pData, Vector3 fixedPos)
	{
		data = pData;
		cachedTransform.position = fixedPos;

		cachedCollider.enabled = true;

		SetType(pData);

		pulled = false;
		disappear = false;

		MoveOnPath(null);
	}

	public TileData LoadTileData()
	{
		data.info.floatVal = inTunnel ? 1 : -1;
		// Positions are cut to whole units when the tile is saved back.
		return new TileData((int)cachedTransform.localPosition.x, (int)cachedTransform.localPosition.y, 0, data.info);
	}

	public void Disappear()
	{
		animater.enabled = true;
		disappear = true;
		animater.Play("disappear");
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (disappear)
		{
			return;
		}

		// Anti-magnetic pickups react only to the attract layer and are never pulled.
		if (antiMagnetic)
		{
			if (coll.gameObject.layer == (int)LAYER.PlayerAttract)
			{
				cachedCollider.enabled = false;
				InGameManager.Instance.PickPowerUps(this);
			}
			return;
		}

		if (coll.gameObject.layer == (int)LAYER.PlayerAttract)
		{
			// Turning off the collider stops further trigger calls, so one contact picks the item
			// up once.
			cachedCollider.enabled = false;
			InGameManager.Instance.PickPowerUps(this);
		}
		else if (!pulled && (coll.gameObject.layer == (int)LAYER.CharacterMagnetRange))
		{
			InGameManager.Instance.PullPowerUps(this);
		}
	}

	private void OnTriggerStay2D(Collider2D coll)
	{
		if (coll.gameObject.layer == (int)LAYER.PlayerAttract)
		{
			cachedCollider.enabled = false;
			InGameManager.Instance.PickPowerUps(this);
			return;
		}

		if (antiMagnetic || pulled || disappear)
		{
			return;
		}

		if (coll.gameObject.layer == (int)LAYER.CharacterMagnetRange)
		{
			InGameManager.Instance.PullPowerUps(this);
		}
	}

	public void PlayMagneticAnimation(Transform target, bool speedUp)
	{
		if(speedUp)
		{
			// pullVal holds the travel time, which is shorter while dashing.
			pullVal = magnetMoveTimeDash;
		}
		else
		{
			pullVal = magnetMoveTime;
		}

		magnetTran = target;
		pulled = true;
		StartCoroutine(MoveTile(cachedTransform.position, pullVal));
	}

	IEnumerator MoveTile(Vector3 startPos, float time)
	{
		float pos = 0f;
		float rate = 1f / time;

		// The target keeps moving, so each frame lerps from the fixed start toward the target's
		// current position. Once pos passes 1, Lerp clamps and the pickup sits on the target until
		// it disappears or the magnet ends.
		while (!disappear && InGameManager.Instance.PlayerMagneticActive)
		{
			pos = pos + Time.deltaTime * rate;
			cachedTransform.position = Vector3.Lerp(startPos, magnetTran.position, pos);
			yield return null;
		}

		EndMagneticAnimation();
	}

	private void EndMagneticAnimation()
	{
	}

	private void PartType(int intVal)
	{
		// Splits the digits of intVal. For 10302, igpID is 302, sType 2 (B), type 3 (DASH) and
		// moveType 1. igpID and sType share the lower digits.
		igpID = intVal % 10000;
		sType = (PowerUpsSubType)((intVal % 100));
		type = (PowerUpsType)((intVal / 100) % (100));
		moveType = (PathMoveManager.PathType)((intVal / 10000));
	}

	/* Select sprite/animation based on the type */
	public virtual void SetType(TileData pData)
	{
		SetType(pData.info.intVal, pData.info.floatVal, pData.info.stringVal);
	}

	public virtual void SetType(int pType, float pValue, string pString)
	{
		PartType(pType);
		value = pValue;

		animater.enabled = true;

		switch (type)
		{
			case PowerUpsType.SEED:
				animater.enabled = false;
				cachedCollider.radius = 0.5f;
				// Subtype A seeds show the current state's seed icon as a still sprite; other
				// seeds use the tile's sprite name.
				if(sType == PowerUpsSubType.A)
				{
					sprite.SetSprite(GameStateManager.Instance.CurrentStates.seedIcon);
				}
				else
				{
					sprite.SetSprite(pString);
				}
				
			break;

			case PowerUpsType.MAGNET:
				cachedCollider.radius = 0.5f;
				animater.Play(GameStateManager.Instance.CurrentStates.magnetIcon);
			break;

			case PowerUpsType.COIN:
				// Coin subtypes D and above get the larger 1.2 radius.
				if (sType == PowerUpsSubType.A || sType == PowerUpsSubType.B || sType == PowerUpsSubType.C)
				{
					cachedCollider.radius = 0.5f;
				}
				else
				{
					cachedCollider.radius = 1.2f;
				}
				animater.Play(pString);
				break;

			case PowerUpsType.LIFE:
				// Life subtypes other than A and B keep whatever radius the collider already had.
				if(sType == PowerUpsSubType.A)
				{
					cachedCollider.radius = 0.5f;
				}
				else if(sType == PowerUpsSubType.B)
				{
					cachedCollider.radius = 0.8f;
				}
				animater.Play(pString);
				break;

			default:
				cachedCollider.radius = 0.5f;
				animater.Play(pString);
			break;
		}
	}

	public void MoveOnPath(GameDelegate.VoidDelegate callback)
	{
		if(moveType!= PathMoveManager.PathType.NONE)
			StartCoroutine(UpdatePosOnPath(moveType, callback));
	}

	IEnumerator UpdatePosOnPath(PathMoveManager.PathType mType, GameDelegate.VoidDelegate callback)
	{
		PathMoveData pathMoveData = InGameManager.Instance.pathMoveManager.GetPathMoveData(mType, cachedTransform.localPosition, pathScale);

		float t = 0;

		while (true)
		{
			if(pulled || disappear)
			{
				break;
			}

			if (loop)
			{
				if(pinpong)
				{
					// Ping-pong maps a sine of global time into the range 0 to 1, so pickups with
					// the same speed move in step.
					t = ( Mathf.Sin( Time.time * speed ) + 1) / 2.0f;
				}
				else
				{
					t += Time.deltaTime * speed;

					if (t > 1)
					{
						t--;
					}
				}
			}
			else
			{
				// Without loop, the path runs once and stops after t passes 1.
				if(t > 1f)
					break;

				t += Time.deltaTime * speed;
			}

			if(pathMoveData.isCurve)
			{
				cachedTransform.localPosition = Spline.Interp((Spline.Path)pathMoveData.movePath, t, pathMoveData.easingType, true, true);
			}
			else
			{
				cachedTransform.localPosition = LinePath.Interp(pathMoveData.movePath, t, pathMoveData.easingType, true, true);
			}

			yield return null;
		}

		if(callback!=null) callback();
	}
}
