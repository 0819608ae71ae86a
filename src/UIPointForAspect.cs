/*
 * Places targetTrans in local space by matching the screen's width-to-height ratio against the
 * configured aspect entries, once in Start. The first entry within 0.02 of the ratio wins, and the
 * last entry is the fallback. Only x and y come from the chosen entry's point; z keeps its current
 * value.
 */
using System;
using UnityEngine;

public class UIPointForAspect : MonoBehaviour
{
	private void Start()
	{
		Debug.Log(string.Concat(new object[]
		{
			"UIPointForAspect width:",
			Screen.width,
			" height:",
			Screen.height
		}));
		float screenRatio = (float)Screen.width / (float)Screen.height;
		// Default to the last entry so an unmatched ratio still gets a position.
		int aspectIdx = this.targetAspects.Length - 1;
		for (int i = 0; i < this.targetAspects.Length; i++)
		{
			// Tolerance example: 1920x1080 gives 1.7778, which matches an entry with ratio 1.77
			// but not one with 1.75.
			if (Math.Abs(screenRatio - this.targetAspects[i].ratio) < 0.02f)
			{
				aspectIdx = i;
				break;
			}
		}
		Vector3 localPosition = this.targetTrans.localPosition;
		localPosition.x = this.targetAspects[aspectIdx].point.x;
		localPosition.y = this.targetAspects[aspectIdx].point.y;
		this.targetTrans.localPosition = localPosition;
		Debug.Log(string.Concat(new object[]
		{
			"UIPointForAspect ratio:",
			screenRatio,
			" pos:",
			this.targetTrans.localPosition.ToString()
		}));
	}

	[SerializeField]
	private UIPointForAspect.AspectData[] targetAspects;

	[SerializeField]
	private Transform targetTrans;

	[Serializable]
	public class AspectData
	{
		public string name;

		public float ratio;

		public Vector2 point;
	}
}
