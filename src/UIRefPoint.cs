/*
 * Positions this transform between two reference transforms, by relative fraction plus a fixed
 * offset. It recomputes on every enable, and SetPoint can be called again after the references
 * move.
 */
using UnityEngine;

public class UIRefPoint : MonoBehaviour
{
	private void OnEnable()
	{
		this.SetPoint();
	}

	public void SetPoint()
	{
		base.transform.localPosition = this.FindPoint();
	}

	public Vector3 FindPoint()
	{
		Vector3 point = Vector3.zero;
		// Mathf.Lerp clamps relative to 0..1; example: x refs -100 and 100, relative 0.25, offset
		// 5 gives -50 + 5 = -45.
		point.x = Mathf.Lerp(this.topLeftRef.localPosition.x, this.bottomRightRef.localPosition.x, this.relative.x) + this.offset.x;
		point.y = Mathf.Lerp(this.topLeftRef.localPosition.y, this.bottomRightRef.localPosition.y, this.relative.y) + this.offset.y;
		return point;
	}

	public Vector3 FindSize()
	{
		// Returns the corner-to-corner difference; signs follow the reference positions.
		return this.bottomRightRef.localPosition - this.topLeftRef.localPosition;
	}

	[SerializeField]
	private Transform topLeftRef;

	[SerializeField]
	private Transform bottomRightRef;

	[SerializeField]
	private Vector2 relative;

	[SerializeField]
	private Vector2 offset;
}
