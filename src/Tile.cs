/*
 * Base tile that places itself relative to the level position and can destroy itself once the
 * player has moved far enough past it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//pool number and reuse it if needed
//base tile mono

public class Tile : MonoBehaviour
{
	public int tileID;

	public bool usePool;
	public int maxPoolNum = 10;
	public int preloadNum = -1;

	public TileData data;
	public Transform cachedTransform;

	public virtual void SetTile(TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up * data.y;
	}

	/// <summary>
	/// Checks every t seconds and destroys the tile once the kata player or the current player is
	/// more than d units to its right in x.
	/// </summary>
	private IEnumerator WaitForDestroy(float t, int d, bool kata)
	{
		bool check = true;

		while(check)
		{
			yield return new WaitForSeconds(t);

			if (kata)
			{
				if ((InGameManager.Instance.kataPlayer.cachedTransform.position.x - cachedTransform.position.x) > d)
				{
					check = false;
				}
			}
			else
			{
				if ((InGameManager.Instance.currentPlayer.cachedTransform.position.x - cachedTransform.position.x) > d)
				{
					check = false;
				}
			}
		}

		Destroy(gameObject);
	}

	public void SetAutoDestroy(float checkTime, int distance, bool kata)
	{
		StartCoroutine(WaitForDestroy(checkTime, distance, kata));
	}
}
