using UnityEngine;

/// <summary>
/// One item of a UIScaleScrollPanel. The panel places it along x with the centre at x = 0; its
/// scale follows its distance from there: Magnify grows it toward the centre and Shrink shrinks
/// it, both by deltaScale at the centre and back to 1 from one cell away. Its presses and drags
/// go to the panel.
/// </summary>
public class UIScaleScrollItem : MonoBehaviour
{
    protected UIScaleScrollPanel mPanel;
    protected UIScaleScrollPanel.ScaleType mScaleType = UIScaleScrollPanel.ScaleType.Magnify;
    protected int mCellWidth;
    protected float mDeltaScale;

    /// <summary>
    /// Called by the panel's AddContent once the item is its child: finds the panel.
    /// </summary>
    public virtual void Init()
    {
        mPanel = NGUITools.FindInParents<UIScaleScrollPanel>(gameObject);
    }

    /// <summary>
    /// Takes the panel's layout values; the panel calls it before each SetScale.
    /// </summary>
    public virtual void ResetValue(UIScaleScrollPanel.ScaleType scaleType, int cellWidth, float scaleFactor, float deltaScale)
    {
        mScaleType = scaleType;
        mCellWidth = cellWidth;
        mDeltaScale = deltaScale;
    }

    /// <summary>
    /// Scales the item from its distance to the centre. Example: cellWidth 100 and deltaScale 0.2
    /// with Magnify give 1.2 at x = 0, 1.1 at x = 50 and 1 from x = 100 on; Shrink gives 0.8, 0.9
    /// and 1.
    /// </summary>
    public virtual void SetScale()
    {
        float near = 0f;
        if (mCellWidth > 0)
        {
            near = 1f - Mathf.Clamp01(Mathf.Abs(transform.localPosition.x) / mCellWidth);
        }
        float s;
        if (mScaleType == UIScaleScrollPanel.ScaleType.Magnify)
        {
            s = 1f + mDeltaScale * near;
        }
        else
        {
            s = 1f - mDeltaScale * near;
        }
        transform.localScale = new Vector3(s, s, 1f);
    }

    /// <summary>
    /// Moves the item along x by dx and rescales it for its new place.
    /// </summary>
    public virtual void MoveItem(float dx)
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x + dx, pos.y, pos.z);
        SetScale();
    }

    protected UIScaleScrollPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = NGUITools.FindInParents<UIScaleScrollPanel>(gameObject);
            }
            return mPanel;
        }
    }

    // NGUI: a press or release on the item.
    protected virtual void OnPress(bool isPressed)
    {
        if (panel != null)
        {
            panel.Press(isPressed, this);
        }
    }

    // NGUI: a drag over the item.
    protected virtual void OnDrag(Vector2 delta)
    {
        if (panel != null)
        {
            panel.Drag(delta);
        }
    }
}
