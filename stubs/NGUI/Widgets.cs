// Stand-in for NGUI: the widgets. They keep their state (text, sprite name, colour, alpha, size, depth,
// fill, flip, pivot) and draw nothing; MakePixelPerfect keeps the size, as there is no art to measure.
// UIAtlas and UIFont are plain data. UILabel.SetTextAndLocalizeFont is the project's addition to NGUI.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public virtual float alpha { get; set; } = 1;
}

[StandIn]
public class UIWidget : UIRect
{
	public enum Pivot { Center, Left }

	public Color color = Color.white;
	public Pivot pivot;
	public int width = 100, height = 100, depth;

	public override float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Both }

	public Flip flip;
	public float fillAmount = 1;
}

[StandIn]
public class UISprite : UIBasicSprite
{
	public string spriteName;
}

[StandIn]
public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

[StandIn]
public class UILabel : UIWidget
{
	string mText = "";
	public UIFont bitmapFont;
	public int fontSize = 16;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// The project's addition: the text in the current language's font.
	public void SetTextAndLocalizeFont(string value)
	{
		bitmapFont = Localization.GetFont();
		text = value;
	}
}

[StandIn]
public class UIPanel : UIRect
{
	public int depth;
}

public class UIAtlas : Object { }

public class UIFont : Object { }
