// Stand-in for NGUI's widgets: UIRect, UIWidget and the two drawn kinds the game uses, UILabel
// (text) and UISprite (a sprite of an atlas, possibly partly filled), plus UIAtlas. State only;
// nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	// The object the rectangle is pinned to and the pixel offsets of its left, bottom, right, top edges.
	protected Transform anchorTarget { get; private set; }
	protected Vector4 anchorOffsets { get; private set; }

	// Pins the rectangle to go: it takes go's place (and, for widgets, go's size plus the offsets).
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		anchorTarget = go != null ? go.transform : null;
		anchorOffsets = new Vector4(left, bottom, right, top);
		if (anchorTarget != null) OnAnchor();
	}
	public void SetAnchor(GameObject go) { SetAnchor(go, 0, 0, 0, 0); }

	protected virtual void OnAnchor() { transform.position = anchorTarget.position; }
}

[StandIn]
public class UIWidget : UIRect
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	protected override void OnAnchor()
	{
		base.OnAnchor();
		UIWidget[] found = anchorTarget.GetComponents<UIWidget>();
		if (found.Length == 0) return;
		UIWidget target = found[0];
		width = target.width + (int)(anchorOffsets.z - anchorOffsets.x);
		height = target.height + (int)(anchorOffsets.w - anchorOffsets.y);
	}
}

[StandIn]
public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

[StandIn]
public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	// Set by the scene or the code; left empty (null) rather than made up for a blank sprite.
	public UIAtlas atlas { get; set; }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

// Stand-in for NGUI's UIAtlas: the sprite sheet a UISprite draws from; only its name matters here.
[StandIn]
public class UIAtlas : MonoBehaviour
{
}
