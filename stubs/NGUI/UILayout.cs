// Stand-in for NGUI's layout parts: UIGrid and UITable (place their active children, ordered by
// name, in cells), UIScrollView (a dragged view over its content), UIPanel (a clipped group of
// widgets) and UIRoot (the UI's scale). Positions only; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[StandIn]
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	// Set to lay the children out again on the next Update.
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	// The children the grid places: active ones (unless hideInactive is off), ordered by name.
	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform)
			if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
		return list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
	}

	// Places the i-th child in its cell: along the line first, maxPerLine cells per line (0: one line).
	public void Reposition()
	{
		List<Transform> children = GetChildList();
		for (int i = 0; i < children.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			float z = children[i].localPosition.z;
			children[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(along * cellWidth, -across * cellHeight, z)
				: new Vector3(across * cellWidth, -along * cellHeight, z);
		}
	}
}

[StandIn]
public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	// Lays the active children (ordered by name) out in rows of `columns` cells (0: one column);
	// each column is as wide and each row as tall as its largest widget, plus the padding.
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform t in transform)
			if (t != null && (!hideInactive || t.gameObject.activeSelf)) children.Add(t);
		children = children.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
		int cols = columns > 0 ? columns : 1;
		var widths = new float[cols];
		var heights = new float[(children.Count + cols - 1) / cols];
		for (int i = 0; i < children.Count; i++)
		{
			Vector2 size = SizeOf(children[i]);
			widths[i % cols] = Mathf.Max(widths[i % cols], size.x);
			heights[i / cols] = Mathf.Max(heights[i / cols], size.y);
		}
		for (int i = 0; i < children.Count; i++)
		{
			float x = padding.x, y = -padding.y;
			for (int c = 0; c < i % cols; c++) x += widths[c] + 2f * padding.x;
			for (int r = 0; r < i / cols; r++) y -= heights[r] + 2f * padding.y;
			children[i].localPosition = new Vector3(x, y, children[i].localPosition.z);
		}
	}

	static Vector2 SizeOf(Transform t)
	{
		UIWidget w = t.gameObject.GetComponents<UIWidget>().FirstOrDefault();
		return w != null ? w.localSize : Vector2.zero;
	}
}

[StandIn]
public class UIPanel : UIRect
{
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

	// The clipped area: center x, y and size z (width), w (height).
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
}

[StandIn]
public class UIScrollView : MonoBehaviour
{
	[SerializeField] Vector3 mStartPosition;
	[SerializeField] bool mStartKnown;

	void Awake()
	{
		if (!mStartKnown) { mStartPosition = transform.localPosition; mStartKnown = true; }
	}

	// Scrolls back to the start of the content.
	public void ResetPosition()
	{
		if (!mStartKnown) Awake();
		transform.localPosition = mStartPosition;
	}
}

[StandIn]
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
