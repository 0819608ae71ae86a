/*
 * Holds template paths indexed by PathType and hands out copies scaled and moved to a given
 * position. In the editor it draws the template chosen in drawPath as a gizmo at this object's
 * position.
 */
using UnityEngine;

public class PathMoveManager : MonoBehaviour {

	public enum PathType {
		NONE,
		LEFT,
		RIGHT,
		DOWN,
		UP,
		CIRCLE
	}
	public PathMoveData[] pathMoveDatas;
	public PathType drawPath;

	public PathMoveData GetPathMoveData(PathType type, Vector3 pos, float scale = 1f){

		if(type == PathType.NONE)
			return null;
		// Templates follow the enum order after NONE, so LEFT uses entry 0 and CIRCLE needs at
		// least five entries.
		if(pathMoveDatas.Length < (int)type)
			return null;

		int idx = (int)type-1;
		// A new object and array are built so callers can change the copy without altering the
		// template.
		PathMoveData pathMoveData = new PathMoveData();
		pathMoveData.isCurve = pathMoveDatas[idx].isCurve;
		pathMoveData.easingType = pathMoveDatas[idx].easingType;
		pathMoveData.movePath = new Vector3[pathMoveDatas[idx].movePath.Length];
		for(int i=0; i < pathMoveData.movePath.Length; i++){
			// Scale is applied before the offset: point (1,0,0) with scale 2 at (3,3,0) becomes
			// (5,3,0).
			pathMoveData.movePath[i] = pathMoveDatas[idx].movePath[i]*scale + pos;
		}
		return pathMoveData; 
	}

	void OnDrawGizmos() {

		if(drawPath == PathType.NONE)
			return;
		if(pathMoveDatas.Length < (int)drawPath)
			return;

		int idx = (int)drawPath-1;
		Vector3[] drawVector3 = new Vector3[pathMoveDatas[idx].movePath.Length];

		for(int i=0; i < drawVector3.Length; i++){
			drawVector3[i] = pathMoveDatas[idx].movePath[i] + transform.position;
		}

		// A line needs at least two points; curved templates are drawn as a spline and others as
		// straight segments.
		if(drawVector3.Length > 1){
			if(pathMoveDatas[idx].isCurve)
				Spline.GizmoDraw(Color.red, drawVector3, 1.0f, EasingType.Linear, true, true);
			else
				Line.GizmoDraw(drawVector3, 1.0f);
		}
	}
}
