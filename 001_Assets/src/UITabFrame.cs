/*
 * Builds a row of UITab components from the template tabObj. The first AddTab reuses the template
 * itself; later calls clone it and place each clone tabWidth + Padding further right. Tabs are
 * kept in tabDic by tag. ShowTab checks a tab by tag, and OnClickTab, called by a clicked UITab,
 * switches the current tab. Both report the new tag through OnTabChangedListener, but OnClickTab
 * does so only when the tab changes. Start calls the Init hook and then shows curShowTag.
 * ReCalculateTabPos lays out only the active tabs again.
 */
using UnityEngine;
using System.Collections.Generic;
public class UITabFrame : MonoBehaviour
{
    public GameObject tabObj;
    public string curShowTag;
    /// <summary>
    /// Zero means the template has not been measured yet.
    /// </summary>
    protected float TabWidth;
    protected UITab currentTab;
    public OnTabChanged OnTabChangedListener;
    public int Padding = 10;
    protected Dictionary<string, UITab> tabDic = new Dictionary<string, UITab>();

    public virtual Dictionary<string, UITab> TabDic
    {
        get { return tabDic; }
    }

    private GameObject TabObj
    {
        get
        {
            if (tabObj == null)
            {
                Debug.LogError("UITabFrame,TabObj==null");
            }
            return tabObj;
        }
    }

    protected virtual void Start()
    {
        Init();
        // curShowTag is set by the first AddTab if tabs were added before Start.
        if (curShowTag != null)
        {
            ShowTab(curShowTag);
        }
    }

    protected virtual void Init()
    {
    }

    protected virtual float tabWidth
    {
        get
        {
            if (TabWidth == 0f)
            {
                // Measured once from the template's widget bounds and then reused.
                TabWidth = CalculateTabWidth(TabObj.transform);
            }
            return TabWidth;
        }
    }

    protected virtual float CalculateTabWidth(Transform tran)
    {
        return NGUIMath.CalculateRelativeWidgetBounds(tran).size.x;
    }

    public virtual UITab AddTab(UITabParameter param)
    {
        if (tabDic.Count == 0)
        {
            // Looks up the component by type name and adds it through DKGameObjectExtension when
            // absent.
            UITab firstTab = TabObj.GetComponent(param.scriptName) as UITab;
            if (firstTab == null)
            {
                firstTab = DKGameObjectExtension.AddDKComponent(TabObj.gameObject, param.scriptName) as UITab;
            }
            firstTab.tabFrame = this;
            firstTab.Init(param);
            // Dictionary.Add throws on a tag that is already present.
            tabDic.Add(param.tabTag, firstTab);
            curShowTag = param.tabTag;
            DKGameObjectExtension.AddDKComponent(firstTab.gameObject, "GuideObject");
            return firstTab;
        }
        int index = tabDic.Count;
        GameObject tabGo = NGUITools.AddChild(gameObject, TabObj.gameObject);
        // Example: tabWidth 120, Padding 10 and index 2 place the tab 260 units right of the
        // template.
        tabGo.transform.localPosition = TabObj.transform.localPosition + new Vector3((tabWidth + Padding) * index, 0f, 0f);
        UITab tab = tabGo.GetComponent(param.scriptName) as UITab;
        if (tab == null)
        {
            tab = DKGameObjectExtension.AddDKComponent(tabGo.gameObject, param.scriptName) as UITab;
        }
        tab.tabFrame = this;
        tab.Init(param);
        tabDic.Add(param.tabTag, tab);
        DKGameObjectExtension.AddDKComponent(tab.gameObject, "GuideObject");
        return tab;
    }

    public virtual void ShowTab(string tabTag)
    {
        curShowTag = tabTag;
        foreach (KeyValuePair<string, UITab> pair in tabDic)
        {
            // If no tag matches, every tab is unchecked and the listener is not called, but
            // curShowTag still changes.
            if (pair.Key == tabTag)
            {
                pair.Value.CheckedValue = true;
                currentTab = pair.Value;
                if (OnTabChangedListener != null)
                {
                    OnTabChangedListener(currentTab.tabTag);
                }
            }
            else
            {
                pair.Value.CheckedValue = false;
            }
        }
    }

    public virtual void OnClickTab(UITab tab)
    {
        // Clicking the current tab again does nothing.
        if (tab != currentTab)
        {
            currentTab = tab;
            CurTabChanged();
            if (OnTabChangedListener != null)
            {
                OnTabChangedListener(currentTab.tabTag);
            }
        }
    }

    protected virtual void CurTabChanged()
    {
        foreach (KeyValuePair<string, UITab> pair in tabDic)
        {
            if (pair.Key == currentTab.tabTag)
            {
                pair.Value.CheckedValue = true;
            }
            else
            {
                pair.Value.CheckedValue = false;
            }
        }
    }

    public virtual void ReCalculateTabPos()
    {
        int visibleIndex = 0;
        foreach (UITab tab in TabDic.Values)
        {
            // Hidden tabs are skipped, so the visible ones close the gaps.
            if (tab.gameObject.activeInHierarchy)
            {
                tab.transform.localPosition = TabObj.transform.localPosition + new Vector3((tabWidth + Padding) * visibleIndex, 0f, 0f);
                visibleIndex++;
            }
        }
    }

    public delegate void OnTabChanged(string tabTag);
}
