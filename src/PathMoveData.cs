/*
 * Serializable path description holding waypoints, whether to follow them as a curve, and the
 * easing to apply.
 */
using UnityEngine;

[System.Serializable()]
public class PathMoveData {

	public bool isCurve;
	public Vector3[] movePath;
	public EasingType easingType;
}
