/*
 * Extends a UIScrollView so that it works with a UIScrollListGrid, which builds only a window of
 * rows and recycles them. Every relative move adds its vertical part to moveOffsets. Each time the
 * total passes one cellHeight, the grid is told to move a row from one end of the window to the
 * other. Scrollbars are fed newBounds, which pads the built content with the height of the rows
 * that are not built, so the bar covers the whole list. MoveRelative(int) scrolls so that a given
 * item's line is at the top, clamped so the last lines still fill the view.
 */
using UnityEngine;
public class UIScrollList : UIScrollView
{
    public UIScrollListGrid listGrid;
    /// <summary>
    /// Running vertical distance not yet turned into a row recycle; after CheckMove it stays within
    /// one cellHeight either way.
    /// </summary>
    protected float moveOffsets;
    protected UIPanel _mPanel;

    protected UIPanel uiPanel
    {
        get
        {
            if (_mPanel == null)
            {
                _mPanel = GetComponent<UIPanel>();
            }
            return _mPanel;
        }
    }

    public override void Start()
    {
        if (listGrid == null)
        {
            listGrid = GetComponentInChildren<UIScrollListGrid>();
        }
        // Links the grid back so its InitListItem can refresh this view's scrollbars.
        listGrid._uiScrollListParent = this;
        base.Start();
    }

    public Bounds newBounds
    {
        get
        {
            // Starts from the base scroll view's bounds of the built content.
            Bounds result = bounds;
            if (listGrid == null)
            {
                listGrid = GetComponentInChildren<UIScrollListGrid>();
                if (listGrid == null)
                {
                    Debug.LogWarning(" newBounds: listGrid is null for " + gameObject.name);
                    return result;
                }
            }
            // Moves the centre down by half of the rows that are not built, counting rows below
            // the recycled window (ItemLineCount - EndIndex) against rows scrolled off the top
            // (HeadIndex).
            Vector3 center = result.center + new Vector3(0f, -(listGrid.ItemLineCount - listGrid.EndIndex - listGrid.HeadIndex) * listGrid.cellHeight * 0.5f, 0f);
            // Adds the height of the rows that are not built so the scrollbar reflects the whole
            // list. Example: 20 lines, HeadIndex 0, EndIndex 6, cellHeight 50 gives 14 * 50 = 700
            // extra units.
            Vector3 size = result.size + new Vector3(0f, (listGrid.ItemLineCount - listGrid.EndIndex + listGrid.HeadIndex) * listGrid.cellHeight, 0f);
            result = new Bounds(center, size);
            return result;
        }
    }

    public override void MoveRelative(Vector3 relative)
    {
        // The grid recycles rows before the base class applies the move.
        CheckMove(relative);
        base.MoveRelative(relative);
    }

    public void MoveRelative(int index)
    {
        Vector3 offset;
        float visibleLines = 0f;
        // Vertical arrangement measures lines by cellHeight; the other branch does the same with
        // cellWidth.
        if (listGrid.uiGrid.arrangement == UIGrid.Arrangement.Vertical)
        {
            visibleLines = GetComponent<UIPanel>().GetViewSize().y / listGrid.cellHeight;
            int lineCount = listGrid.ItemCount;
            // Converts the item index to its line, and the item count to a line count rounded up.
            index /= listGrid.CountPerLine;
            lineCount = lineCount % listGrid.CountPerLine == 0 ? lineCount / listGrid.CountPerLine : lineCount / listGrid.CountPerLine + 1;
            float targetLine = index > lineCount - visibleLines ? lineCount - visibleLines : index;
            offset = new Vector3(0f, targetLine * listGrid.cellHeight, 0f);
        }
        else
        {
            visibleLines = GetComponent<UIPanel>().GetViewSize().x / listGrid.cellWidth;
            int lineCount = listGrid.ItemCount;
            index /= listGrid.CountPerLine;
            lineCount = lineCount % listGrid.CountPerLine == 0 ? lineCount / listGrid.CountPerLine : lineCount / listGrid.CountPerLine + 1;
            float targetLine = index > lineCount - visibleLines ? lineCount - visibleLines : index;
            // The two-argument Vector3 constructor leaves z at 0.
            offset = new Vector3(targetLine * listGrid.cellWidth, 0f);
        }
        // offset is the target's distance from the top; the panel's clip offset holds how far the
        // view has already moved, so only the difference is moved.
        MoveRelative(offset + new Vector3(mPanel.clipOffset.x, mPanel.clipOffset.y, 0f));
    }

    protected virtual void CheckMove(Vector3 relative)
    {
        if (listGrid == null)
        {
            listGrid = GetComponentInChildren<UIScrollListGrid>();
        }
        moveOffsets += relative.y;
        // Only the y part is counted, whatever the arrangement. Example: cellHeight 50 and
        // moveOffsets 120 recycle two rows forward and leave 20.
        while (moveOffsets > listGrid.cellHeight)
        {
            listGrid.ItemAddOne();
            moveOffsets -= listGrid.cellHeight;
        }
        while (moveOffsets < -listGrid.cellHeight)
        {
            listGrid.ItemMinusOne();
            moveOffsets += listGrid.cellHeight;
        }
    }

    public override void UpdateScrollbars(bool recalculateBounds)
    {
        if (mPanel == null)
        {
            return;
        }
        // Forces the base bounds to be recalculated on the next read and refreshes whether the
        // content can move.
        mCalculatedBounds = false;
        mShouldMove = shouldMove;
        if (horizontalScrollBar != null || verticalScrollBar != null)
        {
            // Uses the padded bounds so the scrollbar size and position account for rows that are
            // not built.
            Bounds b = newBounds;
            Vector2 bmin = b.min;
            Vector2 bmax = b.max;
            if (horizontalScrollBar != null && bmax.x > bmin.x)
            {
                Vector4 clip = mPanel.finalClipRegion;
                int intViewSize = Mathf.RoundToInt(clip.z);
                // Odd view sizes are lowered to even, so half the size is a whole number.
                if ((intViewSize & 1) != 0)
                {
                    intViewSize--;
                }
                float halfViewSize = intViewSize * 0.5f;
                halfViewSize = Mathf.Round(halfViewSize);
                if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
                {
                    // With soft clipping, the faded edge is not counted as visible.
                    halfViewSize -= mPanel.clipSoftness.x;
                }
                float contentSize = bmax.x - bmin.x;
                float viewSize = halfViewSize * 2f;
                float contentMin = bmin.x;
                float contentMax = bmax.x;
                float viewMin = clip.x - halfViewSize;
                float viewMax = clip.x + halfViewSize;
                // contentMin becomes how far the content reaches before the view, and contentMax
                // how far it reaches beyond it; both feed the base overload.
                contentMin = viewMin - contentMin;
                contentMax -= viewMax;
                UpdateScrollbars(horizontalScrollBar as UIScrollBar, contentMin, contentMax, contentSize, viewSize, false);
            }
            if (verticalScrollBar != null && bmax.y > bmin.y)
            {
                Vector4 clip = mPanel.finalClipRegion;
                int intViewSize = Mathf.RoundToInt(clip.w);
                if ((intViewSize & 1) != 0)
                {
                    intViewSize--;
                }
                float halfViewSize = intViewSize * 0.5f;
                halfViewSize = Mathf.Round(halfViewSize);
                if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
                {
                    halfViewSize -= mPanel.clipSoftness.y;
                }
                float contentSize = bmax.y - bmin.y;
                float viewSize = halfViewSize * 2f;
                float contentMin = bmin.y;
                float contentMax = bmax.y;
                float viewMin = clip.y - halfViewSize;
                float viewMax = clip.y + halfViewSize;
                contentMin = viewMin - contentMin;
                contentMax -= viewMax;
                UpdateScrollbars(verticalScrollBar as UIScrollBar, contentMin, contentMax, contentSize, viewSize, true);
            }
        }
    }
}
