// Stand-in of NGUI, written from the game's callers: UIScrollView (content moved against its panel's clip
// region, scroll bars kept in step), UIDragScrollView, UIGrid.
using System;
using System.Collections.Generic;
using UnityEngine;

/// Scrolls the widgets under it: moving the view's transform and its panel's clipOffset in opposite
/// directions, so the clip region stays on screen while the content moves through it.
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Horizontal;
	/// Moves the content back inside the view when a drag ends.
	public bool restrictWithinPanel = true;
	/// No dragging when the content fits the view.
	public bool disableDragIfFits;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public List<EventDelegate> onDragFinished = new List<EventDelegate>();

	[NonSerialized] protected Transform mTrans;
	[NonSerialized] protected UIPanel mPanel;
	[NonSerialized] protected Bounds mBounds;
	[NonSerialized] protected bool mCalculatedBounds;
	[NonSerialized] protected bool mShouldMove;
	[NonSerialized] protected bool mPressed;

	public UIPanel panel { get { return mPanel; } }

	protected virtual void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	public virtual void Start()
	{
		if (mPanel == null) Awake();
		UpdateScrollbars(true);
	}

	/// The widgets' bounds in the view's local space, worked out once until UpdateScrollbars(true).
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				if (mTrans == null) mTrans = transform;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
			}
			return mBounds;
		}
	}

	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	/// False only when disableDragIfFits and the content fits the view on the axes it moves along.
	public virtual bool shouldMove
	{
		get
		{
			if (!disableDragIfFits || mPanel == null) return true;
			Vector4 clip = mPanel.finalClipRegion;
			Vector2 soft = mPanel.clipping == UIDrawCall.Clipping.SoftClip ? mPanel.clipSoftness : Vector2.zero;
			Vector3 size = bounds.size;
			bool h = canMoveHorizontally && size.x > clip.z - soft.x * 2f + 0.001f;
			bool v = canMoveVertically && size.y > clip.w - soft.y * 2f + 0.001f;
			return h || v;
		}
	}

	/// Moves the content by relative (local units), the clip region the other way, and updates the bars.
	public virtual void MoveRelative(Vector3 relative) { Move(relative); }
	/// MoveRelative's move itself, which a list's override of MoveRelative doesn't reach.
	void Move(Vector3 relative)
	{
		if (mTrans == null) mTrans = transform;
		mTrans.localPosition += relative;
		if (mPanel != null)
		{
			Vector2 co = mPanel.clipOffset;
			mPanel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
		}
		UpdateScrollbars(false);
	}

	/// Moves the content back inside the view (or the view inside it, when the content is the larger);
	/// true if it moved. As NGUI's spring does, it moves the transform and the clip offset itself, at once,
	/// not through MoveRelative (which a list overrides to recycle rows).
	public virtual bool RestrictWithinBounds(bool instant)
	{
		if (mPanel == null) return false;
		Bounds b = bounds;
		Vector4 clip = mPanel.finalClipRegion;
		Vector2 soft = mPanel.clipping == UIDrawCall.Clipping.SoftClip ? mPanel.clipSoftness : Vector2.zero;
		Vector2 viewMin = new Vector2(clip.x - clip.z * 0.5f + soft.x, clip.y - clip.w * 0.5f + soft.y);
		Vector2 viewMax = new Vector2(clip.x + clip.z * 0.5f - soft.x, clip.y + clip.w * 0.5f - soft.y);
		Vector3 offset = new Vector3(
			canMoveHorizontally ? Constrain(b.min.x, b.max.x, viewMin.x, viewMax.x, false) : 0f,
			canMoveVertically ? Constrain(b.min.y, b.max.y, viewMin.y, viewMax.y, true) : 0f, 0f);
		if (offset.sqrMagnitude < 1e-6f) return false;
		Move(offset);
		return true;
	}
	/// The move that puts the content against the view: its start edge (left, or top when fromTop) on the
	/// view's when the content is smaller, otherwise no gap at either edge.
	static float Constrain(float cMin, float cMax, float vMin, float vMax, bool fromTop)
	{
		if (cMax - cMin <= vMax - vMin) return fromTop ? vMax - cMax : vMin - cMin;
		if (cMin > vMin) return vMin - cMin;
		if (cMax < vMax) return vMax - cMax;
		return 0f;
	}

	/// Sets the bars from where the content is against the clip region; recalculateBounds measures it anew.
	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		if (mPanel == null) return;
		if (recalculateBounds) { mCalculatedBounds = false; mShouldMove = shouldMove; }
		if (horizontalScrollBar == null && verticalScrollBar == null) return;
		Bounds b = bounds;
		Vector4 clip = mPanel.finalClipRegion;
		Vector2 soft = mPanel.clipping == UIDrawCall.Clipping.SoftClip ? mPanel.clipSoftness : Vector2.zero;
		if (horizontalScrollBar != null && b.max.x > b.min.x)
		{
			float half = clip.z * 0.5f - soft.x;
			UpdateScrollbars(horizontalScrollBar, (clip.x - half) - b.min.x, b.max.x - (clip.x + half), b.size.x, half * 2f, false);
		}
		if (verticalScrollBar != null && b.max.y > b.min.y)
		{
			float half = clip.w * 0.5f - soft.y;
			UpdateScrollbars(verticalScrollBar, (clip.y - half) - b.min.y, b.max.y - (clip.y + half), b.size.y, half * 2f, true);
		}
	}

	/// One bar: contentMin/contentMax are how far the content runs past the view's lower/upper edge.
	/// value is the part hidden before the view (left, or above it when inverted) over all that is hidden;
	/// barSize the view over the content.
	protected virtual void UpdateScrollbars(UIProgressBar slider, float contentMin, float contentMax, float contentSize, float viewSize, bool inverted)
	{
		if (slider == null) return;
		float before = Mathf.Max(0f, contentMin), after = Mathf.Max(0f, contentMax);
		float hidden = before + after;
		float v = hidden > 0.001f ? before / hidden : 0f;
		slider.value = inverted && hidden > 0.001f ? 1f - v : v;
		UIScrollBar sb = slider as UIScrollBar;
		if (sb != null) sb.barSize = contentSize > 0f ? Mathf.Clamp01(viewSize / contentSize) : 1f;
	}

	/// A press (true) or release on something under the view; a release restricts the content.
	public void Press(bool pressed)
	{
		if (pressed)
		{
			mCalculatedBounds = false;
			mShouldMove = shouldMove;
			mPressed = mShouldMove;
			return;
		}
		if (!mPressed) return;
		mPressed = false;
		if (restrictWithinPanel && mPanel != null && mPanel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(true);
		EventDelegate.Execute(onDragFinished);
	}
	/// A drag of delta (screen pixels, one per local unit) along the axes the view moves on.
	public void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
	}
}

/// Put on the items of a scroll view: hands their presses and drags to it.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView view { get { if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); return scrollView; } }
	void OnPress(bool pressed) { if (view != null && enabled) view.Press(pressed); }
	void OnDrag(Vector2 delta) { if (view != null && enabled) view.Drag(delta); }
}

/// Lays its children out in cells: along x first (Horizontal) or y first (Vertical), maxPerLine to a line
/// (0: one line), the first cell at the grid's origin, rows going down.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// Leaves inactive children out.
	public bool hideInactive = true;
	/// Orders the children by name instead of their order under the grid.
	public bool sorted;
	/// Lays out again in the next Update.
	public bool repositionNow;

	protected virtual void Start() { Reposition(); }
	protected virtual void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	public virtual void Reposition()
	{
		var children = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int along = 0, line = 0;
		foreach (Transform t in children)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * along, -cellHeight * line, z)
				: new Vector3(cellWidth * line, -cellHeight * along, z);
			if (++along >= maxPerLine && maxPerLine > 0) { along = 0; line++; }
		}
	}
}
