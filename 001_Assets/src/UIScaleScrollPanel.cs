/*
 * Lays out UIScaleScrollItem children in a horizontal row, cellWidth apart, with the item at
 * currentIndex placed at local x 0. Drag converts screen-pixel deltas into UI units and shifts
 * every item by the same amount. When the press is released after a drag, the item nearest x 0
 * becomes current and the whole row is shifted so that item sits exactly at 0. Reposition passes
 * mScaleType, cellWidth, scaleFactor and deltaScale to each item, and the item computes its own
 * scale from them. Awake must run before Reposition so that deltaScale is set. m_onCurIndexChange
 * reports changes of the current index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class UIScaleScrollPanel : UnityEngine.MonoBehaviour
{
    public float scaleFactor;
    [SerializeField]
    private int _curIndex;
    /// <summary>
    /// Mirrors childrenItem.Count after AddContent or Reset; every per-item loop is bounded by it.
    /// </summary>
    protected int cellCount;
    protected bool isDrag;
    protected float deltaScale;
    public OnCurIndexChange m_onCurIndexChange;
    public int cellWidth = 110;
    public ScaleType mScaleType = ScaleType.Magnify;
    protected List<UIScaleScrollItem> childrenItem = new List<UIScaleScrollItem>();
    protected Vector3 scale = new Vector3(1f, 0f, 0f);
    /// <summary>
    /// A negative value means the ratio has not been computed yet.
    /// </summary>
    protected float dragScale = -1f;
    protected Vector3 dragInDevice = Vector3.zero;

    protected int currentIndex
    {
        get { return _curIndex; }
        set { _curIndex = value; }
    }

    public int CurrentIndex
    {
        get { return currentIndex; }
    }

    public virtual float DragScale
    {
        get
        {
            // Computed once, on first read. Example: manualWidth 1280 on a 1920-pixel screen gives
            // 0.667, so a 300-pixel drag moves items 200 units.
            if (dragScale < 0f)
            {
                float screenWidth = Screen.width;
                dragScale = UIRoot.instance.manualWidth / screenWidth;
            }
            return dragScale;
        }
    }

    protected virtual void Awake()
    {
        // Example: scaleFactor 0.6 gives deltaScale 0.4, and so does 1.4, since only the distance
        // from 1 is kept.
        deltaScale = Mathf.Abs(1f - scaleFactor);
    }

    public virtual void Reset()
    {
        if (childrenItem.Count > 0)
        {
            for (int i = 0; i < childrenItem.Count; i++)
            {
                UnityEngine.Object.Destroy(childrenItem[i].gameObject);
            }
        }
        // Destroy is deferred to the end of the frame, but the list is emptied now.
        childrenItem.Clear();
        cellCount = 0;
    }

    public virtual void AddContent(UIScaleScrollItem item)
    {
        item.transform.parent = transform;
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        childrenItem.Add(item);
        item.Init();
        cellCount = childrenItem.Count;
    }

    public virtual void Reposition(int centerIndex)
    {
        if (currentIndex != centerIndex)
        {
            currentIndex = centerIndex;
            if (m_onCurIndexChange != null)
            {
                m_onCurIndexChange(currentIndex);
            }
        }
        Reposition();
    }

    public virtual void RepositionCenter()
    {
        // Picks the middle item. Five items give index 2; four items give 2, which the next step
        // lowers to 1, the left of the two middle items.
        if (currentIndex != cellCount / 2)
        {
            currentIndex = cellCount / 2;
        }
        if (cellCount % 2 == 0 && currentIndex > 0)
        {
            currentIndex--;
        }
        // Unlike Reposition(int), the callback fires even when the index did not change.
        if (m_onCurIndexChange != null)
        {
            m_onCurIndexChange(currentIndex);
        }
        Reposition();
    }

    public virtual void Reposition()
    {
        for (int i = 0; i < cellCount; i++)
        {
            childrenItem[i].ResetValue(mScaleType, cellWidth, scaleFactor, deltaScale);
            Transform itemTransform = childrenItem[i].transform;
            itemTransform.parent = transform;
            Vector3 pos = itemTransform.localPosition;
            // Offsets each item from the current one. Example: cellWidth 110 and currentIndex 2
            // put item 0 at -220 and item 4 at 220.
            itemTransform.localPosition = new Vector3((float)((i - currentIndex) * cellWidth), pos.y, pos.z);
            childrenItem[i].SetScale();
        }
    }

    public virtual void MoveItem(Vector3 delta)
    {
        for (int i = 0; i < cellCount; i++)
        {
            childrenItem[i].MoveItem(delta.x);
        }
    }

    public virtual void TweenItem()
    {
        for (int i = 0; i < cellCount; i++)
        {
            childrenItem[i].SetScale();
        }
    }

    public virtual void Press(bool isPress, UIScaleScrollItem content)
    {
        // Acts only on release, and only while the component and its GameObject are active.
        if (enabled && gameObject.active && !isPress)
        {
            if (isDrag)
            {
                float nearestX = childrenItem[0].transform.localPosition.x;
                int nearestIndex = 0;
                for (int i = 1; i < childrenItem.Count; i++)
                {
                    // Finds the item closest to the centre by absolute x; on a tie the lower index
                    // is kept.
                    if (Mathf.Abs(childrenItem[i].transform.localPosition.x) < Mathf.Abs(nearestX))
                    {
                        nearestX = childrenItem[i].transform.localPosition.x;
                        nearestIndex = i;
                    }
                }
                if (currentIndex != nearestIndex)
                {
                    currentIndex = nearestIndex;
                    if (m_onCurIndexChange != null)
                    {
                        m_onCurIndexChange(currentIndex);
                    }
                }
                // Shifting every item by -nearestX lands the chosen item exactly on x 0.
                MoveItem(new Vector3(-nearestX, 0f, 0f));
                TweenItem();
            }
            isDrag = false;
        }
    }

    public virtual void Drag(Vector2 delta)
    {
        isDrag = true;
        delta *= DragScale;
        // Only the x part is used by the items' MoveItem.
        dragInDevice.x = delta.x;
        dragInDevice.y = delta.y;
        MoveItem(dragInDevice);
    }

    public delegate void OnCurIndexChange(int curIndex);

    public enum ScaleType
    {
        Shrink = 0,
        Magnify = 1,
    }
}
