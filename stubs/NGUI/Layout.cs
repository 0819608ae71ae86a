// Stand-in for NGUI: layout and the small helpers. UIGrid places its active children in cells, UITable
// one after another by their widgets' sizes plus padding (repositionNow lays out on the next frame);
// UIScrollView measures its content and scrolls it; EnvelopContent sizes its widget around a content
// tree; UIProgressBar, UIToggle and UIAnchor keep their values. NGUITools.Bounds measures the active
// widgets under a root, each a width x height box around its position (from its left edge for Pivot.Left).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		var go = new GameObject("GameObject") { layer = parent.layer };
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// A new child carrying a sprite; the atlas is art, so only the sprite name is kept.
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		UISprite sprite = AddChild(go).AddComponent<UISprite>();
		sprite.name = "Sprite";
		sprite.spriteName = spriteName;
		return sprite;
	}

	// Both ends included.
	public static int RandomRange(int min, int max) { return Random.Range(min, max + 1); }

	internal static Bounds Bounds(Transform root, Transform relativeTo)
	{
		float left = float.MaxValue, right = float.MinValue, bottom = float.MaxValue, top = float.MinValue;
		foreach (UIWidget w in root.gameObject.GetComponentsInChildren<UIWidget>().Where(w => w.enabled))
		{
			Vector3 p = w.transform.position - relativeTo.position;
			float x = w.pivot == UIWidget.Pivot.Left ? p.x : p.x - w.width / 2f;
			left = Mathf.Min(left, x);
			right = Mathf.Max(right, x + w.width);
			bottom = Mathf.Min(bottom, p.y - w.height / 2f);
			top = Mathf.Max(top, p.y + w.height / 2f);
		}
		if (left > right) return new Bounds(Vector3.zero, Vector3.zero);
		return new Bounds(new Vector3((left + right) / 2, (bottom + top) / 2, 0), new Vector3(right - left, top - bottom, 0));
	}
}

// Lays its active children out in a row, cellWidth apart; cellHeight is the cells' height.
[StandIn]
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200, cellHeight = 200;
	public bool repositionNow { get; set; }

	void Start() { Reposition(); }
	void Update() { if (repositionNow) Reposition(); }

	public virtual void Reposition()
	{
		repositionNow = false;
		int i = 0;
		foreach (Transform child in Children(transform))
		{
			child.localPosition = new Vector3(i * cellWidth, 0, 0);
			i++;
		}
	}

	internal static IEnumerable<Transform> Children(Transform parent)
	{
		for (int i = 0; i < parent.childCount; i++)
			if (parent.GetChild(i).gameObject.activeSelf) yield return parent.GetChild(i);
	}
}

// Lays its active children out in a row, one after another by their size.
[StandIn]
public class UITable : MonoBehaviour
{
	public Vector2 padding;
	public bool repositionNow { get; set; }

	void Start() { Reposition(); }
	void Update() { if (repositionNow) Reposition(); }

	public virtual void Reposition()
	{
		repositionNow = false;
		float x = 0;
		foreach (Transform child in UIGrid.Children(transform))
		{
			child.localPosition = new Vector3(x + padding.x, -padding.y, 0);
			x += NGUITools.Bounds(child, child).size.x + 2 * padding.x;
		}
	}
}

[StandIn]
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	// Called when a drag ends; there is no drag here, so only the game's own calls reach it.
	public OnDragNotification onDragFinished;

	// The content, in the scroll view's space.
	public virtual Bounds bounds { get { return NGUITools.Bounds(transform, transform); } }

	// 0 shows the content's start and 1 its end, in each direction; the amounts are clamped.
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Vector3 size = bounds.size;
		transform.localPosition = new Vector3(-Mathf.Clamp01(x) * size.x, Mathf.Clamp01(y) * size.y, transform.localPosition.z);
	}
}

// Sizes the widget on its object around the widgets under targetRoot.
[StandIn]
public class EnvelopContent : MonoBehaviour
{
	public Transform targetRoot;

	public void Execute()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null || targetRoot == null) return;
		Vector3 size = NGUITools.Bounds(targetRoot, transform).size;
		widget.width = (int)size.x;
		widget.height = (int)size.y;
	}
}

[StandIn]
public class UIProgressBar : MonoBehaviour
{
	float mValue;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}
