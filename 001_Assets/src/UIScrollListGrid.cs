/*
 * Shows a long data list through a fixed pool of UIDisplay items: LoopCount lines of CountPerLine
 * items each, reassigned to data as the list scrolls. loopDic maps a data item index to the
 * display now showing it. headIndex is the first built line and endIndex is one past the last.
 * InitGrid stores the data and template and runs Start, which puts the grid at the panel's top,
 * rebuilds the children and fills them. ItemAddOne moves the head line below the end, and
 * ItemMinusOne moves the end line back above the head; UIScrollList calls them as its scroll
 * offset crosses cellHeight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
[RequireComponent(typeof(UIGrid))]
public class UIScrollListGrid : MonoBehaviour
{
    protected UIGrid _uiGrid;
    public UIScrollList _uiScrollListParent;
    public GameObject ItemObj;
    /// <summary>
    /// Zero means the pool size has not been computed yet.
    /// </summary>
    protected int loopCount;
    protected bool isInital;
    protected UIPanel mPanel;
    protected int headIndex;
    protected int endIndex;
    protected List<object> dataList = new List<object>();
    /// <summary>
    /// Keyed by data item index, not by line index.
    /// </summary>
    protected Dictionary<int, UIDisplay> loopDic = new Dictionary<int, UIDisplay>();

    public virtual float cellHeight
    {
        get { return uiGrid.cellHeight; }
    }

    public virtual float cellWidth
    {
        get { return uiGrid.cellWidth; }
    }

    public virtual void InitGrid(List<object> DataList, GameObject itemObj)
    {
        dataList = DataList;
        ItemObj = itemObj;
        // Runs the full setup again, so new data rebuilds the pool from scratch.
        Start();
    }

    public virtual UIGrid uiGrid
    {
        get
        {
            if (_uiGrid == null)
            {
                _uiGrid = GetComponent<UIGrid>();
            }
            return _uiGrid;
        }
    }

    public virtual int LoopCount
    {
        get
        {
            if (loopCount == 0 && ItemObj != null)
            {
                // Needs mPanel, which Start sets first. Example: panel height 300 and cellHeight
                // 50 give 6 lines, plus 1 to cover partly visible rows, so 7.
                loopCount = Mathf.CeilToInt(mPanel.height / uiGrid.cellHeight);
                loopCount++;
            }
            return loopCount;
        }
    }

    public virtual int CountPerLine
    {
        get
        {
            // A maxPerLine of 0 is treated as one item per line.
            if (uiGrid.maxPerLine == 0)
            {
                return 1;
            }
            return _uiGrid.maxPerLine;
        }
    }

    public virtual int ItemCount
    {
        get { return dataList.Count; }
    }

    public virtual int ItemCount_MOD
    {
        get { return dataList.Count % CountPerLine; }
    }

    public virtual int ItemLineCount
    {
        get
        {
            int lines = ItemCount / CountPerLine;
            // Rounds up for a partly filled last line: 23 items at 2 per line give 11 + 1 = 12.
            if (ItemCount_MOD > 0)
            {
                lines++;
            }
            return lines;
        }
    }

    public int HeadItemIndex
    {
        get { return headIndex * CountPerLine; }
    }

    public int HeadIndex
    {
        get { return headIndex; }
    }

    public int EndIndex
    {
        get { return endIndex; }
    }

    public int EndItemIndex
    {
        get { return endIndex * CountPerLine; }
    }

    protected virtual void Start()
    {
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        InitPos();
        isInital = true;
        InitListItem();
        InitRefresh();
    }

    protected virtual void InitPos()
    {
        // Centres a line horizontally. Example: cellWidth 100 and 3 per line give 50 - 150 = -100,
        // so the items sit at -100, 0 and 100, shifted by the panel's clip.
        float x = uiGrid.cellWidth / 2f - uiGrid.cellWidth * CountPerLine / 2f + mPanel.clipOffset.x + mPanel.baseClipRegion.x;
        // Puts the centre of the first line half a cell below the panel's top edge.
        float y = mPanel.height / 2f - uiGrid.cellHeight / 2f + mPanel.clipOffset.y + mPanel.baseClipRegion.y;
        transform.localPosition = new Vector3(x, y, 0f);
    }

    public virtual void Refresh()
    {
        for (int i = headIndex, end = EndItemIndex; i < end; i++)
        {
            // Keys outside the built window are skipped; slots past the data are hidden.
            if (loopDic.ContainsKey(i))
            {
                UIDisplay display = loopDic[i];
                if (i < ItemCount)
                {
                    display.Refresh(dataList[i]);
                }
                else
                {
                    display.Hide();
                }
            }
        }
    }

    protected virtual void InitListItem()
    {
        if (ItemObj != null && isInital)
        {
            loopDic.Clear();
            List<GameObject> children = new List<GameObject>();
            // Children are collected first and destroyed afterwards, so the transform is not
            // changed while it is being iterated.
            foreach (Transform child in transform)
            {
                children.Add(child.gameObject);
            }
            GameObject[] childArray = children.ToArray();
            for (int i = 0; i < children.Count; i++)
            {
                // Immediate destruction keeps the old children out of the count when
                // uiGrid.Reposition lays out the new ones.
                UnityEngine.Object.DestroyImmediate(childArray[i]);
            }
            endIndex = 0;
            headIndex = 0;
            for (int i = 0; i < LoopCount; i++)
            {
                AddOneChild();
            }
            uiGrid.Reposition();
        }
        if (_uiScrollListParent != null)
        {
            _uiScrollListParent.UpdateScrollbars(true);
        }
    }

    protected virtual void AddOneChild()
    {
        for (int i = 0; i < CountPerLine; i++)
        {
            GameObject child = NGUITools.AddChild(gameObject, ItemObj);
            child.SetActive(true);
            // Zero-padded names, e.g. item 7 becomes "007". The key uses EndItemIndex before
            // endIndex is incremented below.
            child.name = string.Format("{0:d3}", EndItemIndex + i);
            UIDisplay display = child.GetComponent<UIDisplay>();
            loopDic.Add(EndItemIndex + i, display);
        }
        endIndex++;
    }

    protected virtual void InitRefresh()
    {
        // Assumes keys 0 to count-1, which holds right after InitListItem because headIndex starts
        // at 0.
        for (int i = 0, count = loopDic.Count; i < count; i++)
        {
            if (dataList.Count > i)
            {
                loopDic[i].Refresh(dataList[i]);
            }
            else
            {
                loopDic[i].Hide();
            }
        }
    }

    public virtual void ItemAddOne()
    {
        if (EndItemIndex < ItemCount)
        {
            for (int i = 0, perLine = CountPerLine; i < perLine; i++)
            {
                int fromIndex = HeadItemIndex + i;
                int toIndex = EndItemIndex + i;
                UIDisplay display = loopDic[fromIndex];
                loopDic.Remove(fromIndex);
                loopDic.Add(toIndex, display);
                // The last line may be partly filled; slots past the data are hidden.
                if (toIndex < ItemCount)
                {
                    display.Refresh(dataList[toIndex]);
                }
                else
                {
                    display.Hide();
                }
                Vector3 pos = display.transform.localPosition;
                // Uses endIndex before its increment, which is the line index of the new position.
                display.transform.localPosition = new Vector3(pos.x, -uiGrid.cellHeight * endIndex, pos.z);
            }
            headIndex++;
            endIndex++;
        }
    }

    public virtual void ItemMinusOne()
    {
        // Stops at the first line.
        if (headIndex > 0)
        {
            // Decremented first, so EndItemIndex points at the last built line and HeadItemIndex
            // at the line being restored.
            headIndex--;
            endIndex--;
            for (int i = 0, perLine = CountPerLine; i < perLine; i++)
            {
                int fromIndex = EndItemIndex + i;
                int toIndex = HeadItemIndex + i;
                UIDisplay display = loopDic[fromIndex];
                loopDic.Remove(fromIndex);
                loopDic.Add(toIndex, display);
                display.Refresh(dataList[toIndex]);
                UIDisplay nextLine = loopDic[HeadItemIndex + CountPerLine];
                float nextY = nextLine.transform.localPosition.y;
                Vector3 pos = display.transform.localPosition;
                // Placed one cellHeight above the line that now follows the head.
                display.transform.localPosition = new Vector3(pos.x, nextY + uiGrid.cellHeight, pos.z);
            }
        }
    }
}
