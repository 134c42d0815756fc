/*
 * Builds and drives an NGUI name label and life bar on a character's GameObject. Property setters
 * and visibility methods store their value in a field and touch widgets only once Create has built
 * _headInfo; Create then applies the stored values, so setting them before or after Create gives
 * the same result. SetLifeBarType builds the widgets if needed, then rescales and reskins the bar
 * by type, adding three divider sprites for types 3 to 5. Each Create draws a depth from a static
 * counter shared by all instances, and the static atlas and the sprite-name fields must be set
 * beforehand.
 */
using System;
using UnityEngine;
public class HUDHead : MonoBehaviour {

    /// <summary>
    /// Read only by Create; later changes do not reach an existing label.
    /// </summary>
    public int FontSize = 22;
	//head组件引用
    protected class HeadInfo {
		/// <summary>
		/// Widgets built by Create. _lifeBarForeForm is _lifeBarF's own transform, and the slice
		/// sprites stay null until AddSlices runs.
		/// </summary>
		public UILabel name;
		public UISprite _lifeBarF;
		public UISprite _lifeBarB;
        public Transform _lifeBarForeForm;

        public UISprite _lifeBarSlice1;
        public UISprite _lifeBarSlice2;
        public UISprite _lifeBarSlice3;

	}

	public Vector3 lifeBarScale = Vector3.one;
	
	/// <summary>
	/// Shared by every HUDHead; Create and AddSlices take sprites from it, so it must be assigned
	/// before either runs.
	/// </summary>
	[HideInInspector]
    public static  UIAtlas lifeBarAtlas = null;

    /// <summary>
    /// Set once AddSlices has built the dividers; SetLifeBarVisible only touches slices when it is
    /// true.
    /// </summary>
    private bool HavSlice = false;
    private HeadInfo _headInfo;
    public bool Show = false;

    public Font font;


    public UILabel.Effect effect;


    /// <summary>
    /// Foreground x scale at the time Create ran.
    /// </summary>
    private float _maxWidth;
    /// <summary>
    /// Last clamped fill amount, 0 to 1, kept so Create can apply it; starts full.
    /// </summary>
    private float _lifeBarScale= 1.0f;

    private string _name;
    private Color _nameColor;
    private Color _nameEffectColor;
    private bool _showName;
    private bool _showLifeBar;
    /// <summary>
    /// Depth base for this instance's bar and slices; Create adds the shared offset.
    /// </summary>
    private int TheDeepth = 100;

    [HideInInspector]
    public string lifeBarForeAtlasName;
    [HideInInspector]
    public string lifeBarBackAtlasName;
    [HideInInspector]
    public string lifeBarSliceAtlasName;
    /// <summary>
    /// Wraps at 1000, so depths stay between 100 and 1099 for a single Create per instance.
    /// </summary>
    private static  int DeepthOffset;


    /// <summary>
    /// First Create in the process gives offset 1 and depth 101; the 1000th wraps to 0 and gives
    /// 100. A second Create on the same instance adds another offset to TheDeepth.
    /// </summary>
    public void Create() {
        DeepthOffset = (DeepthOffset + 1) % 1000;
        TheDeepth += DeepthOffset;
        HeadInfo info = new HeadInfo();
		
		//创建名字
		info.name = NGUITools.AddWidget<UILabel>(gameObject);
        info.name.name = "name";
		info.name.effectStyle = effect;
        info.name.trueTypeFont = font;
        info.name.fontSize = FontSize;
		info.name.cachedTransform.localPosition = new Vector3(0f, 10f, 0f);
		info.name.cachedTransform.localScale = new Vector3(36f,36f,1f);

        UIAtlas atlas = lifeBarAtlas;

	    //创建背景
        info._lifeBarB = NGUITools.AddSprite(gameObject, atlas, lifeBarBackAtlasName) as UISprite;
        info._lifeBarB.name = "back";
		info._lifeBarB.MakePixelPerfect();
        info._lifeBarB.height = 18;
        info._lifeBarB.pivot = UIWidget.Pivot.Left;
	    info._lifeBarB.transform.localPosition = new Vector3(-42f, 10f, 0f);
        info._lifeBarB.depth = TheDeepth ;
	
		//创建前景
        info._lifeBarF = NGUITools.AddSprite(gameObject, atlas, lifeBarForeAtlasName) as UISprite;
        info._lifeBarF.name = "front";
        info._lifeBarF.MakePixelPerfect();
        info._lifeBarF.height = 13;
		info._lifeBarForeForm = info._lifeBarF.transform;
        info._lifeBarF.pivot = UIWidget.Pivot.Left;
        info._lifeBarForeForm.localPosition = new Vector3(-42f, 10f, 0f); ;
        info._lifeBarF.depth = TheDeepth ;

        _maxWidth = info._lifeBarForeForm.localScale.x;

        // A horizontal fill crops the foreground by fillAmount, which is how LifeScale shows
        // health.
        info._lifeBarF.type = UISprite.Type.Filled;
        info._lifeBarF.fillDirection = UISprite.FillDirection.Horizontal;

        // Stored values are applied here because setters called before Create only saved them.
        _headInfo = info;

        _headInfo.name.text = _name;
        _headInfo.name.color = _nameColor;
        _headInfo.name.effectColor = _nameEffectColor;
        _headInfo._lifeBarF.fillAmount = _lifeBarScale;
        // Both the GameObject and the component are switched here, as SetNameVisible does.
        _headInfo.name.gameObject.SetActive(_showName);
        _headInfo.name.enabled = _showName;

        // Called after _headInfo exists so it takes effect; with the bar shown the name moves from
        // y 10 to y 30.
        SetLifeBarVisible(_showLifeBar);

	}

    /// <summary>
    /// Write-only; the value is also stored so a later Create can apply it.
    /// </summary>
    public string Name {
        set {
            _name = value;
            if (_headInfo == null) {
                return;
            }
            _headInfo.name.text = value;
        }
    }
    public Color NameColor {
        set {
            _nameColor = value;
            if (_headInfo == null) {
                return;
            }
            _headInfo.name.color = value;
        }
    }

    public Color EffectColor {
        set {
            _nameEffectColor = value;
            if (_headInfo == null) {
                return;
            }
            _headInfo.name.effectColor = value;
        }
    }

    /// <summary>
    /// Name and bar are switched together but stay separately controllable through the two methods
    /// below.
    /// </summary>
    public void SetVisible(bool flag) {
        SetNameVisible(flag);
        SetLifeBarVisible(flag);
    }

    public void SetNameVisible(bool flag) {
        _showName = flag;
        if (_headInfo == null) {
            return;
        }
        _headInfo.name.gameObject.SetActive(flag);
        _headInfo.name.enabled = flag;
    }

    private bool HadShow = false;
    /// <summary>
    /// The name is raised 20 units while the bar is shown and lowered again when it is hidden.
    /// HadShow keeps repeated calls with the same flag from moving it twice.
    /// </summary>
    public void SetLifeBarVisible(bool flag) {
        _showLifeBar = flag;
        if (_headInfo == null) {
            return;
        }
        Vector3 tmpPos = _headInfo.name.cachedTransform.localPosition;
        if (HadShow == false && flag == true)
        {
            tmpPos.y += 20;
            _headInfo.name.cachedTransform.localPosition = tmpPos;
        }
        if (flag == false && HadShow == true)
        {
            tmpPos.y -= 20;
            _headInfo.name.cachedTransform.localPosition = tmpPos;
        }
        HadShow = flag;
        _headInfo._lifeBarB.enabled = flag;
        _headInfo._lifeBarF.enabled = flag;

        // Slices exist only after AddSlices, so their switching is skipped before then.
        if (HavSlice) {
            _headInfo._lifeBarSlice1.enabled = flag;
            _headInfo._lifeBarSlice2.enabled = flag;
            _headInfo._lifeBarSlice3.enabled = flag;
        }
    }

    /// <summary>
    /// Needs Create to have run. True selects "boss_blood_red1", false "red_box".
    /// </summary>
    public void SetLifeBarColor(bool green) {
		if ( green) {
			_headInfo._lifeBarF.spriteName = "boss_blood_red1";
		}
		else  {
			_headInfo._lifeBarF.spriteName = "red_box";
		}
  	}
	
    /// <summary>
    /// Types 1 to 5 are handled and any other value changes nothing beyond building the widgets.
    /// Because _lifeBarForeForm is _lifeBarF's transform, its later scale wins, e.g. type 2 leaves
    /// the front at (0.85, 0.90) and not (0.85, 1.00). Types 2 to 5 reset the name to white through
    /// NameColor, which also stores it.
    /// </summary>
    public void SetLifeBarType(int type) {
        if (_headInfo == null) {
            Create();
        }
        switch (type) {
            case 1:
                _headInfo._lifeBarB.transform.localScale = new Vector3(0.60f, 0.50f, 1);
                _headInfo._lifeBarF.transform.localScale = new Vector3(0.60f, 0.50f, 1);
                _headInfo._lifeBarForeForm.transform.localScale = new Vector3(0.60f, 0.50f, 1);
                _headInfo._lifeBarF.spriteName = "monster_blood";
                _headInfo._lifeBarB.spriteName = "enemy_blood_box";
                break;
            case 2:
                NameColor = Color.white;
                _headInfo._lifeBarB.transform.localScale = new Vector3(0.85f, 0.90f, 1);
                _headInfo._lifeBarF.transform.localScale = new Vector3(0.85f, 1.00f, 1);
                _headInfo._lifeBarForeForm.transform.localScale = new Vector3(0.85f, 0.90f, 1);
                _headInfo._lifeBarF.spriteName = "boss_blood_red";
                _headInfo._lifeBarB.spriteName = "enemy_blood_box";
                break;
            case 3:
                NameColor = Color.white;
                _headInfo._lifeBarF.type = UISprite.Type.Filled;
                _headInfo._lifeBarB.transform.localScale = new Vector3(0.85f, 0.85f, 1);
                _headInfo._lifeBarF.transform.localScale = new Vector3(0.85f, 1f, 1);
                _headInfo._lifeBarForeForm.transform.localScale = new Vector3(0.85f, 0.85f, 1);
                _headInfo._lifeBarF.spriteName = "boss_blood_blue";
                _headInfo._lifeBarB.spriteName = "enemy_blood_box";
                if (!HavSlice) {
                    AddSlices();
                }
                break;
            case 4:
                NameColor = Color.white;
                _headInfo._lifeBarF.type = UISprite.Type.Filled;
                _headInfo._lifeBarB.transform.localScale = new Vector3(0.85f, 0.85f, 1);
                _headInfo._lifeBarF.transform.localScale = new Vector3(0.85f, 1f, 1);
                _headInfo._lifeBarForeForm.transform.localScale = new Vector3(0.85f, 0.85f, 1);
                _headInfo._lifeBarF.spriteName = "boss_blood_red";
                _headInfo._lifeBarB.spriteName = "enemy_blood_box";
                if (!HavSlice)
                {
                    AddSlices();
                }
                break;
		    case 5:  //玩家
                NameColor = Color.white;
			    _headInfo._lifeBarF.type = UISprite.Type.Filled;
			    _headInfo._lifeBarB.transform.localScale = new Vector3(0.85f, 0.85f, 1);
                _headInfo._lifeBarF.transform.localScale = new Vector3(0.85f, 1f, 1);
			    _headInfo._lifeBarForeForm.transform.localScale = new Vector3(0.85f, 0.85f, 1);
			    _headInfo._lifeBarF.spriteName = "people_blood";
                _headInfo._lifeBarB.spriteName = "enemy_blood_box";
                if (!HavSlice)
                {
                    AddSlices();
                }
            break;
        }
    }

    /// <summary>
    /// Three "Blood_divid" markers at x -20, 0 and 20 divide the bar that starts at -42, drawn at
    /// the bar's own depth; the HavSlice check makes repeat calls harmless.
    /// </summary>
    public void AddSlices() {
        if (HavSlice) {
            return;
        }
        HavSlice = true;
        UIAtlas atlas = lifeBarAtlas;
        string spriteName;
        spriteName = "Blood_divid";
        _headInfo._lifeBarSlice1 = NGUITools.AddSprite(gameObject, atlas, spriteName) as UISprite;
        _headInfo._lifeBarSlice1.name = "slice1";
        _headInfo._lifeBarSlice1.MakePixelPerfect();
        _headInfo._lifeBarSlice1.pivot = UIWidget.Pivot.Left;
        _headInfo._lifeBarSlice1.transform.localPosition = new Vector3(-20f , 10f, 0f);
        _headInfo._lifeBarSlice1.transform.localScale = new Vector3(1f ,0.9f, 0f);
        _headInfo._lifeBarSlice1.depth = TheDeepth;
        spriteName = "Blood_divid";
        _headInfo._lifeBarSlice2 = NGUITools.AddSprite(gameObject, atlas, spriteName) as UISprite;
        _headInfo._lifeBarSlice2.name = "slice2";
        _headInfo._lifeBarSlice2.MakePixelPerfect();
        _headInfo._lifeBarSlice2.pivot = UIWidget.Pivot.Left;
        _headInfo._lifeBarSlice2.transform.localPosition = new Vector3(0f, 10f, 0f);
        _headInfo._lifeBarSlice2.transform.localScale = new Vector3(1f, 0.9f, 0f);
        _headInfo._lifeBarSlice2.depth = TheDeepth;
        spriteName = "Blood_divid";
        _headInfo._lifeBarSlice3 = NGUITools.AddSprite(gameObject, atlas, spriteName) as UISprite;
        _headInfo._lifeBarSlice3.name = "slice3";
        _headInfo._lifeBarSlice3.MakePixelPerfect();
        _headInfo._lifeBarSlice3.pivot = UIWidget.Pivot.Left;
        _headInfo._lifeBarSlice3.transform.localPosition = new Vector3(20f, 10f, 0f);
        _headInfo._lifeBarSlice3.transform.localScale = new Vector3(1f, 0.9f ,0f);
        _headInfo._lifeBarSlice3.depth = TheDeepth;
       
    }
    /// <summary>
    /// Clamped to 0 to 1, e.g. 1.4 becomes 1 and -0.2 becomes 0, then stored and applied as the
    /// foreground fill.
    /// </summary>
    public float LifeScale {
        set {
            float tmp = value ;
            if (0f > tmp) {
                tmp = 0f;
            }
            else if (1f < tmp) {
                tmp = 1f;
            }
            _lifeBarScale = tmp;
            if (_headInfo == null) {
                return;
            }
                _headInfo._lifeBarF.fillAmount = tmp;
        }
    }


}
