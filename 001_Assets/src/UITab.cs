/*
 * A clickable tab that shows its checked state through activeSprite and reports it through
 * OnTabChanged. Clicks are passed to its UITabFrame, which decides which tab is checked. Init
 * copies a UITabParameter; Start finds the view parts through DKViewModel, finds the frame in the
 * parents, applies the label and matches the checked state to the frame's curShowTag. Label text
 * is applied in Init only after Start has run; before that, Start applies it.
 */
using UnityEngine;
[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(Collider))]
public class UITab : MonoBehaviour
{
    public string tabTag;
    public UITabParameter mParam;
    public UISprite activeSprite;
    public UILabel tabLabel;
    public UITabFrame tabFrame;
    public TabChanged OnTabChanged;
    protected UIButton button;
    protected bool isChecked;
    protected DKViewModel _vm;
    protected bool isInital;

    public virtual bool CheckedValue
    {
        get { return isChecked; }
        set
        {
            // Fires the callback on every set, even when the value is unchanged.
            isChecked = value;
            if (OnTabChanged != null)
            {
                OnTabChanged(isChecked);
            }
            if (activeSprite != null)
            {
                activeSprite.gameObject.SetActive(isChecked);
            }
        }
    }

    public virtual void Init(UITabParameter param)
    {
        mParam = param;
        tabTag = mParam.tabTag;
        // Renames the GameObject after the tag.
        name = mParam.tabTag;
        // Before Start has run, isInital is false and Start sets the label instead.
        if (isInital && tabLabel != null && mParam != null)
        {
            tabLabel.text = mParam.labelText;
        }
    }

    public virtual void InitView()
    {
        _vm = GetComponent<DKViewModel>();
        if (_vm != null)
        {
            // Parts are looked up by name through the view model's indexer.
            if (_vm["activeSprite"] != null)
            {
                activeSprite = _vm["activeSprite"].GetComponent<UISprite>();
                activeSprite.gameObject.SetActive(isChecked);
            }
            if (_vm["label"] != null)
            {
                tabLabel = _vm["label"].GetComponent<UILabel>();
            }
        }
    }

    public virtual void VisibleInTabFrame(bool flag)
    {
        gameObject.SetActive(flag);
    }

    protected virtual void Start()
    {
        InitView();
        button = GetComponent<UIButton>();
        if (tabFrame == null)
        {
            tabFrame = NGUITools.FindInParents<UITabFrame>(gameObject);
        }
        isInital = true;
        if (mParam != null && mParam.tabTag != null && tabLabel != null && mParam != null)
        {
            tabLabel.text = mParam.labelText;
        }
        CorrectTabSprite();
    }

    private void CorrectTabSprite()
    {
        if (mParam != null)
        {
            // tabFrame must be set or found by now, since Start assigns it just before.
            if (mParam.tabTag != tabFrame.curShowTag)
            {
                CheckedValue = false;
            }
            else
            {
                CheckedValue = true;
            }
        }
    }

    public virtual void OnClick()
    {
        tabFrame.OnClickTab(this);
    }

    public virtual void Refresh()
    {
    }

    public delegate void TabChanged(bool isChech);
}
