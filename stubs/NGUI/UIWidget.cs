// Stand-in of NGUI, written from the game's callers: the widgets (UIWidget, UILabel, UISprite, UITexture),
// the atlas, the panel with its clip region, the root and the camera. Nothing is rendered: a widget is
// "drawn" by Fill(), which runs its OnFill into a UIGeometry; UIPanel fills its changed widgets each LateUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

/// The vertex lists one Fill of a widget produced.
public class UIGeometry
{
	public BetterList<Vector3> verts = new BetterList<Vector3>();
	public BetterList<Vector2> uvs = new BetterList<Vector2>();
	public BetterList<Color32> cols = new BetterList<Color32>();
	public void Clear() { verts.Clear(); uvs.Clear(); cols.Clear(); }
}

/// Base of everything drawn: a rectangle of width x height around its pivot, with colour, alpha and depth.
public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	/// The part of the rectangle that is drawn, as fractions (left, bottom, right, top).
	[SerializeField] protected Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);

	/// Set when the geometry must be built again; Fill clears it.
	[NonSerialized] public bool mChanged = true;
	[NonSerialized] UIPanel mPanel;
	[NonSerialized] UIGeometry mGeometry;

	public Transform cachedTransform { get { return transform; } }

	public int width { get { return mWidth; } set { if (mWidth != value) { mWidth = value; MarkAsChanged(); } } }
	public int height { get { return mHeight; } set { if (mHeight != value) { mHeight = value; MarkAsChanged(); } } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	public int depth { get { return mDepth; } set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } } }
	public Color color { get { return mColor; } set { if (mColor != value) { mColor = value; MarkAsChanged(); } } }
	public float alpha { get { return mColor.a; } set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } } }
	/// The alpha it is drawn with: its own times its panel's.
	public float finalAlpha { get { UIPanel p = panel; return p != null ? mColor.a * p.finalAlpha : mColor.a; } }
	public Pivot pivot { get { return mPivot; } set { if (mPivot != value) { mPivot = value; MarkAsChanged(); } } }
	public Vector4 drawRegion { get { return mDrawRegion; } set { if (mDrawRegion != value) { mDrawRegion = value; MarkAsChanged(); } } }

	/// Where the pivot sits in the rectangle: (0, 0) bottom left to (1, 1) top right.
	public Vector2 pivotOffset
	{
		get
		{
			int i = (int)mPivot;
			int col = i % 3, row = i / 3;
			return new Vector2(col * 0.5f, 1f - row * 0.5f);
		}
	}

	/// The drawn rectangle in local units, as (left, bottom, right, top).
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 o = pivotOffset;
			float x0 = -o.x * mWidth, y0 = -o.y * mHeight;
			float x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector4(Mathf.Lerp(x0, x1, mDrawRegion.x), Mathf.Lerp(y0, y1, mDrawRegion.y),
				Mathf.Lerp(x0, x1, mDrawRegion.z), Mathf.Lerp(y0, y1, mDrawRegion.w));
		}
	}

	/// The four corners of the full rectangle in local units: bottom left, top left, top right, bottom right.
	public Vector3[] localCorners
	{
		get
		{
			Vector2 o = pivotOffset;
			float x0 = -o.x * mWidth, y0 = -o.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}
	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]);
			return c;
		}
	}

	public virtual Material material { get { return null; } set { throw new NotSupportedException(GetType().Name + " has no material of its own"); } }
	public virtual Texture mainTexture
	{
		get { Material m = material; return m != null ? m.mainTexture : null; }
		set { throw new NotSupportedException(GetType().Name + " has no texture of its own"); }
	}
	public virtual Shader shader
	{
		get { Material m = material; return m != null ? m.shader : null; }
		set { throw new NotSupportedException(GetType().Name + " has no shader of its own"); }
	}

	/// The nearest UIPanel up the hierarchy (looked up again after the widget moved out of it).
	public UIPanel panel
	{
		get
		{
			if (mPanel == null || !transform.IsChildOf(mPanel.transform)) mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			return mPanel;
		}
	}

	public void MarkAsChanged() { mChanged = true; }
	/// Leaves the panel's draw list; the panel is looked up again on the next draw.
	public void RemoveFromPanel() { mPanel = null; mChanged = true; }

	/// Whole-unit position and unit scale (keeping the sign); derived widgets first take their content's size.
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(s.x), Mathf.Sign(s.y), 1f);
	}

	/// Builds the widget's vertices (four per quad), UVs and colours.
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }

	/// The geometry of the last Fill.
	public UIGeometry geometry { get { if (mGeometry == null) mGeometry = new UIGeometry(); return mGeometry; } }

	/// Draws the widget: runs OnFill into fresh lists and clears mChanged.
	public UIGeometry Fill()
	{
		UIGeometry g = geometry;
		g.Clear();
		mChanged = false;
		OnFill(g.verts, g.uvs, g.cols);
		return g;
	}

	protected virtual void OnEnable() { mChanged = true; }
	protected virtual void OnDisable() { RemoveFromPanel(); }

	/// A quad over the rectangle v (left, bottom, right, top) with the UV rectangle uv.
	protected static void AddQuad(Vector4 v, Rect uv, Color32 c, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		verts.Add(new Vector3(v.x, v.y)); verts.Add(new Vector3(v.x, v.w)); verts.Add(new Vector3(v.z, v.w)); verts.Add(new Vector3(v.z, v.y));
		uvs.Add(new Vector2(uv.xMin, uv.yMin)); uvs.Add(new Vector2(uv.xMin, uv.yMax)); uvs.Add(new Vector2(uv.xMax, uv.yMax)); uvs.Add(new Vector2(uv.xMax, uv.yMin));
		for (int i = 0; i < 4; i++) cols.Add(c);
	}
	protected Color32 drawColor { get { Color c = mColor; c.a = finalAlpha; return c; } }
}

/// A text widget. The text is kept, not laid out: it draws no glyphs.
public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	[SerializeField] string mText = "";
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] int mFontSize = 16;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;

	public string text { get { return mText; } set { value = value ?? ""; if (mText != value) { mText = value; MarkAsChanged(); } } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { if (mTrueTypeFont != value) { RemoveFromPanel(); mTrueTypeFont = value; MarkAsChanged(); } } }
	public int fontSize { get { return mFontSize; } set { if (mFontSize != value) { mFontSize = value; MarkAsChanged(); } } }
	public Effect effectStyle { get { return mEffectStyle; } set { if (mEffectStyle != value) { mEffectStyle = value; MarkAsChanged(); } } }
	public Color effectColor { get { return mEffectColor; } set { if (mEffectColor != value) { mEffectColor = value; MarkAsChanged(); } } }
	public override Material material { get { return mTrueTypeFont != null ? mTrueTypeFont.material : null; } set { } }
}

/// One sprite of an atlas: its rectangle in the atlas texture, in pixels.
[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
}

/// A set of sprites sharing one material.
public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in spriteList) if (s != null && s.name == name) return s;
		return null;
	}
}

/// A sprite of an atlas; the Filled type draws only fillAmount of it in its fill direction.
public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] Type mType = Type.Simple;
	[SerializeField] FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] float mFillAmount = 1f;
	[SerializeField] bool mInvert;

	public UIAtlas atlas { get { return mAtlas; } set { if (mAtlas != value) { RemoveFromPanel(); mAtlas = value; MarkAsChanged(); } } }
	public string spriteName { get { return mSpriteName; } set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } } }
	public Type type { get { return mType; } set { if (mType != value) { mType = value; MarkAsChanged(); } } }
	public FillDirection fillDirection { get { return mFillDirection; } set { if (mFillDirection != value) { mFillDirection = value; MarkAsChanged(); } } }
	public float fillAmount { get { return mFillAmount; } set { float f = Mathf.Clamp01(value); if (mFillAmount != f) { mFillAmount = f; MarkAsChanged(); } } }
	public bool invert { get { return mInvert; } set { if (mInvert != value) { mInvert = value; MarkAsChanged(); } } }
	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }

	/// The atlas entry named spriteName, or null.
	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	/// Simple and Filled sprites take their atlas entry's pixel size.
	public override void MakePixelPerfect()
	{
		UISpriteData sp = GetAtlasSprite();
		if (sp != null && (mType == Type.Simple || mType == Type.Filled))
		{
			width = sp.width;
			height = sp.height;
		}
		base.MakePixelPerfect();
	}

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Vector4 v = drawingDimensions;
		Rect uv = new Rect(0f, 0f, 1f, 1f);
		UISpriteData sp = GetAtlasSprite();
		Texture tex = mainTexture;
		if (sp != null && tex != null && tex.width > 0 && tex.height > 0)
			uv = new Rect((float)sp.x / tex.width, 1f - (float)(sp.y + sp.height) / tex.height, (float)sp.width / tex.width, (float)sp.height / tex.height);
		if (mType == Type.Filled)
		{
			if (mFillAmount <= 0f) return;
			if (mFillDirection == FillDirection.Horizontal)
			{
				if (mInvert) { v.x = Mathf.Lerp(v.z, v.x, mFillAmount); uv.xMin = Mathf.Lerp(uv.xMax, uv.xMin, mFillAmount); }
				else { v.z = Mathf.Lerp(v.x, v.z, mFillAmount); uv.xMax = Mathf.Lerp(uv.xMin, uv.xMax, mFillAmount); }
			}
			else if (mFillDirection == FillDirection.Vertical)
			{
				if (mInvert) { v.y = Mathf.Lerp(v.w, v.y, mFillAmount); uv.yMin = Mathf.Lerp(uv.yMax, uv.yMin, mFillAmount); }
				else { v.w = Mathf.Lerp(v.y, v.w, mFillAmount); uv.yMax = Mathf.Lerp(uv.yMin, uv.yMax, mFillAmount); }
			}
		}
		AddQuad(v, uv, drawColor, verts, uvs, cols);
	}
}

/// A widget showing one texture (uvRect of it).
public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
		set { if (mTexture != value) { RemoveFromPanel(); mTexture = value; MarkAsChanged(); } }
	}
	public override Material material { get { return mMat; } set { if (mMat != value) { RemoveFromPanel(); mMat = value; MarkAsChanged(); } } }
	public override Shader shader
	{
		get { if (mMat != null) return mMat.shader; if (mShader == null) mShader = Shader.Find("Unlit/Transparent Colored"); return mShader; }
		set { if (mShader != value) { mShader = value; MarkAsChanged(); } }
	}
	public Rect uvRect { get { return mRect; } set { if (mRect != value) { mRect = value; MarkAsChanged(); } } }

	/// Takes the texture's pixel size.
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null) { width = tex.width; height = tex.height; }
		base.MakePixelPerfect();
	}

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		AddQuad(drawingDimensions, mRect, drawColor, verts, uvs, cols);
	}
}

/// Draw-call settings; only the clipping kinds a panel can have.
public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

/// Groups the widgets below it: their alpha, and the clip region (centre x, y, size z, w in local units,
/// moved by clipOffset) that scroll views scroll.
public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	/// Its alpha times the alpha of the panels above it.
	public float finalAlpha
	{
		get
		{
			Transform p = transform.parent;
			UIPanel parent = p != null ? NGUITools.FindInParents<UIPanel>(p.gameObject) : null;
			return parent != null ? mAlpha * parent.finalAlpha : mAlpha;
		}
	}
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

	/// The clip region moved by clipOffset; without clipping, the screen around the panel's origin.
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				Vector2 s = GetViewSize();
				return new Vector4(mClipOffset.x, mClipOffset.y, s.x, s.y);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}
	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	/// The clip region's size; without clipping, the screen's.
	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}

	/// Every enabled widget drawn by this panel (the nearest panel above it).
	public List<UIWidget> widgets
	{
		get
		{
			var list = new List<UIWidget>();
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
				if (w.enabled && w.panel == this) list.Add(w);
			return list;
		}
	}

	/// Draws the widgets that changed since their last draw.
	protected virtual void LateUpdate()
	{
		foreach (UIWidget w in widgets) if (w.mChanged) w.Fill();
	}
}

/// The top of an NGUI hierarchy: the virtual screen size the layout is made for.
public class UIRoot : MonoBehaviour
{
	static UIRoot s_Instance;
	public int manualWidth = 1280;
	public int manualHeight = 720;

	/// The root that woke last, or any root in the scene.
	public static UIRoot instance
	{
		get
		{
			if (s_Instance == null) s_Instance = UnityEngine.Object.FindObjectOfType<UIRoot>();
			return s_Instance;
		}
	}

	protected virtual void Awake() { s_Instance = this; }
	protected virtual void OnDestroy() { if (s_Instance == this) s_Instance = null; }
}

/// The camera that turns input into NGUI's messages (OnPress, OnClick, OnDrag...). Hosts and tests send
/// those messages to objects themselves; hoveredObject is the object under the pointer (the drop surface).
public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;

	/// Sends an NGUI message to the object, no receiver required.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
