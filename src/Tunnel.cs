/*
 * Sends the player into a tunnel. The first player contact after placement passes the tunnel's
 * path, moved to world space, and its type to InGameManager.
 */
using UnityEngine;

public class Tunnel : Tile
{
	public enum TunnelType
	{
		Normal = 1,
		Sky = 2,
		Underground = 3,
	}

	public TunnelType type = TunnelType.Normal;
	public BoxCollider2D entranceCollider;
	public float duration;

	public Vector3[] path;

	[SerializeField]
	private bool closed;


	public override void SetTile(TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up * data.y;

		InitTunnel();
	}

	private void InitTunnel()
	{
		// Reopens the entrance so the tunnel fires again after reuse.
		closed = false;
	}

	private Vector3[] GetPath(Vector3 targetPos)
	{
		Vector3[] newPath = new Vector3[path.Length];

		for (int i  =0; i < path.Length; i++)
		{
			newPath[i] = path[i] + targetPos;
		}

		return newPath;
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (closed)
		{
			return;
		}

		if (coll.gameObject.layer != (int)LAYER.Player)
		{
			return;
		}

		closed = true;

		InGameManager.Instance.PlayerEnterTunnel(GetPath(cachedTransform.position), type);
	}

	private void OnDrawGizmos()
	{
		Vector3[] newPath = new Vector3[path.Length];

		for (int i = 0; i < path.Length; i++)
		{
			// Draws the path in the editor both as straight segments and as a spline.
			newPath[i] = path[i] + transform.position;
		}

		if(newPath.Length > 0)
		{
			Line.GizmoDraw(newPath, 1f);
			Spline.GizmoDraw(Color.red, newPath, 1f, EasingType.QuartInOut, true, true);
		}
	}
}
