// Stands in for the NGUI library: panels and layout (UIPanel, UIDraggablePanel, UIGrid, UIScrollBar).
using UnityEngine;

/// <summary>A panel holds the widgets below it: their clipping rectangle and their alpha.</summary>
public class UIPanel : MonoBehaviour
{
	[SerializeField] Vector4 m_ClipRange = Vector4.zero;
	[SerializeField] float m_Alpha = 1f;
	[SerializeField] bool m_WidgetsAreStatic;
	[SerializeField] bool m_CheckVisibility;

	/// <summary>The clipping rectangle in the panel's space: centre x, y and size z, w (a zero size clips nothing).</summary>
	public Vector4 clipRange { get { return m_ClipRange; } set { m_ClipRange = value; } }
	public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
	public bool widgetsAreStatic { get { return m_WidgetsAreStatic; } set { m_WidgetsAreStatic = value; } }

	/// <summary>Whether the widgets of this panel test their visibility each frame (a setting of this project's NGUI).</summary>
	public bool CheckVisibility { get { return m_CheckVisibility; } set { m_CheckVisibility = value; } }

	/// <summary>Sets the alpha of this panel and of every panel below it.</summary>
	public void SetAlphaRecursive(float val, bool rebuildList)
	{
		foreach (UIPanel p in GetComponentsInChildren<UIPanel>(true)) p.alpha = val;
	}

	/// <summary>
	/// Whether the widget's rectangle (its position, and its scale as its size, in the panel's
	/// space) overlaps the clipping rectangle. Without clipping every widget is visible.
	/// </summary>
	public bool IsVisible(UIWidget w)
	{
		if (w == null) return false;
		if (m_ClipRange.z <= 0f || m_ClipRange.w <= 0f) return true;
		Transform t = w.transform;
		Vector3 pos = t.localPosition;
		Vector3 half = t.localScale * 0.5f;
		for (t = t.parent; t != null && t != transform; t = t.parent)
		{
			Vector3 s = t.localScale;
			pos = new Vector3(pos.x * s.x, pos.y * s.y, pos.z * s.z) + t.localPosition;
			half = new Vector3(half.x * s.x, half.y * s.y, half.z * s.z);
		}
		return Mathf.Abs(pos.x - m_ClipRange.x) <= m_ClipRange.z * 0.5f + Mathf.Abs(half.x)
			&& Mathf.Abs(pos.y - m_ClipRange.y) <= m_ClipRange.w * 0.5f + Mathf.Abs(half.y);
	}
}

/// <summary>
/// A panel whose contents are dragged. The game pages its lists with its own OnDrag handlers; the
/// contents' bounds are not known without a renderer, so the calls that move to a drag amount
/// leave the panel where it is.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	public bool repositionClipping;
	public Vector2 relativePositionOnReset = Vector2.zero;

	public void SetDragAmount(float x, float y, bool updateScrollbars) { }

	public void ResetPosition()
	{
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, true);
	}
}

/// <summary>Lays its children out in cells, in child order, on Start and whenever repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Cells in a line before the next line starts (0: one line).</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>Places each child in the next cell: along x for a horizontal grid, down y for a vertical one.</summary>
	public void Reposition()
	{
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// <summary>A scroll bar; its value (0..1) is kept.</summary>
public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float m_ScrollValue;

	public float scrollValue { get { return m_ScrollValue; } set { m_ScrollValue = Mathf.Clamp01(value); } }
}
