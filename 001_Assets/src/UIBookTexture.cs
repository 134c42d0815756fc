/*
 * Draws a texture as an NGUI widget whose page can be shown folded along a straight line set by
 * fingerAmount. OnFill emits quads into the vertex, UV and colour lists, showing either the
 * unfolded rest of the page, the mirrored flap when invert is set, or two shadow strips along the
 * fold when shadow is set. The fold line lies perpendicular to fingerAmount, at its length from
 * the page corner picked by the vector's signs. When that line reaches both horizontal edges a
 * strip is cut off; otherwise a corner triangle is cut. Positions come from drawingDimensions and
 * UVs from uvRect, except in shadow mode. The texture, material and shader setters take the widget
 * off its panel, while the fold setters only flag the geometry as changed.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Texture rendering component.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI UIBOOK Texture")]
public class UIBookTexture : UIWidget
{
	[SerializeField][HideInInspector] Texture mTexture;
	[SerializeField][HideInInspector] Material mMat;
	
	/// <summary>
	/// Fallback shader, used only while mMat is null. The shader getter fills it on first read, so
	/// an unset value is replaced rather than returned as null.
	/// </summary>
	[HideInInspector][SerializeField] Shader mShader;
	/// <summary>
	/// Normalized sub-rectangle of the texture mapped onto the page. The default (0,0,1,1) is the
	/// whole texture. OnFill proportionally crops it to match the cut geometry.
	/// </summary>
	[HideInInspector][SerializeField] Rect mRect = new Rect(0, 0, 1, 1);

    /// <summary>
    /// Offset from the folding corner into the page. Its length is the fold line's distance from
    /// that corner, and the line runs perpendicular to it. x &lt; 0 folds from the right edge and x
    /// &gt;= 0 from the left. The sign of y picks the top or bottom edge.
    /// </summary>
    [HideInInspector][SerializeField] Vector3 mFingerAmount;
    /// <summary>
    /// When true, the non-shadow paths draw only the folded-over flap instead of the part of the
    /// page that stays flat.
    /// </summary>
    [HideInInspector][SerializeField] bool mInvert;
    /// <summary>
    /// When true, OnFill draws only the two shadow quads around the fold. mInvert and mRect are
    /// ignored and fixed UVs 0, 0.5 and 1 are used instead.
    /// </summary>
    [SerializeField] [HideInInspector] bool mShadow = false;

    /// <summary>
    /// Cached premultiplied-alpha test: -1 means not yet computed, 0 means false, 1 means true. Any
    /// setter that can change the shader in use resets it to -1.
    /// </summary>
    int mPMA = -1;

    /// <summary>
    /// Scratch buffers shared by every instance. Each quad assigns all four entries before they are
    /// copied into the output lists, so nothing carries over between quads or calls.
    /// </summary>
    static Vector2[] mTempPos = new Vector2[4];
    static Vector2[] mTempUVs = new Vector2[4];

    /// <summary>
    /// The widget leaves its panel while the old texture is still set, and only then takes the new
    /// one and marks itself changed. Assigning the same texture does nothing.
    /// </summary>
    public override Texture mainTexture { get { return mTexture; } set { if (mTexture != value) { RemoveFromPanel(); mTexture = value; MarkAsChanged(); } } }
	/// <summary>
	/// Swapping the material also clears the premultiplied-alpha cache, because that test reads the
	/// material's shader name.
	/// </summary>
	public override Material material { get { return mMat; } set { if (mMat != value) { RemoveFromPanel(); mMat = value; mPMA = -1; MarkAsChanged(); } } }
	public override Shader shader
	{
		get
		{
			// A material's own shader always wins over mShader, so the shader setter has no
			// visible effect while a material is assigned.
			if (mMat != null) return mMat.shader;
			if (mShader == null) mShader = Shader.Find("Unlit/Transparent Colored");
			return mShader;
		}
		set
		{
			// The panel is only left and the cache reset when no material is set, since only then
			// does mShader decide what is drawn.
			if (mShader != value)
			{
				mShader = value;
				if (mMat == null)
				{
					RemoveFromPanel();
					mPMA = -1;
					MarkAsChanged();
				}
			}
		}
	}
	/// <summary>
	/// Computed once and then read from mPMA. The test only looks at the material's shader name
	/// containing "Premultiplied", so with no material this is false.
	/// </summary>
	public bool premultipliedAlpha { get { if (mPMA == -1) { Material mat = material; mPMA = (mat != null && mat.shader != null && mat.shader.name.Contains("Premultiplied")) ? 1 : 0; } return (mPMA == 1); } }
	public Rect uvRect { get { return mRect; } set { if (mRect != value) { mRect = value; MarkAsChanged(); } } }

    /// <summary>
    /// Setting the same vector again leaves mChanged alone. A new value only flags the geometry for
    /// a refill and does not take the widget off its panel, unlike the texture setter.
    /// </summary>
    public Vector3 fingerAmount { get { return mFingerAmount; } set { Vector3 newValue = value; if (mFingerAmount != newValue) { mFingerAmount = newValue; mChanged = true; } } }

    /// <summary>
    /// Like fingerAmount, a real change of invert or shadow only sets mChanged, because these
    /// affect geometry but not texture or material.
    /// </summary>
    public bool invert { get { return mInvert; } set { if (mInvert != value) { mInvert = value; mChanged = true; } } }
    public bool shadow { get { return mShadow; } set { if (mShadow != value) { mShadow = value; mChanged = true; } } }

    /// <summary>
    /// Sizes the widget to its texture, with each dimension rounded up to an even number before the
    /// base class adjusts the result. With no texture only the base method runs.
    /// </summary>
    public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		
		if (tex != null)
		{
			int w = tex.width;
			// A set low bit means the width is odd. For example, a 255 x 128 texture gives width
			// 256 and height 128.
			if ((w & 1) == 1) ++w;
            int h = tex.height;
            if ((h & 1) == 1) ++h;
			width = w;
            height = h;
		}
		base.MakePixelPerfect();
	}

    /// <summary>
    /// Builds the page mesh. Each path adds 4 or 8 vertices with matching UV and colour entries,
    /// one quad per four. Shadow mode always adds 8. The non-shadow strip cut adds 4. The
    /// non-shadow corner cut adds 8, or 4 when inverted.
    /// </summary>
    public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        Color c = color;
        c.a = finalAlpha;
        // The widget colour carries the final alpha. It is premultiplied first when the material's
        // shader expects that, so every vertex gets this same colour.
        Color32 col = premultipliedAlpha ? NGUITools.ApplyPMA(c) : c;

        // v holds left, bottom, right and top as x, y, z and w. All positions below are offsets
        // from these edges.
        Vector4 v = drawingDimensions;
        float uMinWhole = mRect.xMin;
        float vMinWhole = mRect.yMin;
        float uMaxWhole = mRect.xMax;
        float vMaxWhole = mRect.yMax;

        // The length of fingerAmount is the perpendicular distance from the folding corner to the
        // fold line.
        float fAmount = Vector3.Magnitude(mFingerAmount);
        float fAngle = 0;

        // The angle is measured against whichever horizontal direction x points to, so it always
        // lies in 0..90 degrees and both its cosine and sine are non-negative.
        if (mFingerAmount.x < 0)
            fAngle = Vector3.Angle(mFingerAmount, Vector3.left) * Mathf.Deg2Rad;
        else
            fAngle = Vector3.Angle(mFingerAmount, Vector3.right) * Mathf.Deg2Rad;

        float fAngleCos = Mathf.Cos(fAngle);
        float fAngleSin = Mathf.Sin(fAngle);

        // l and w are the drawn width and height. u and r are the UV width and height. Dividing a
        // cut length by l or w turns it into a share of u or r.
        float l = v.z - v.x;
        float w = v.w - v.y;
        float u = uMaxWhole - uMinWhole;
        float r = vMaxWhole - vMinWhole;

        // The shadow path uses the same strip/corner split as the plain path below, but draws two
        // thin quads, one on each side of the fold line.
        if (mShadow)
        {
            // Base width of each shadow quad, measured perpendicular to the fold line. The strip
            // and corner branches scale it by the angle's cosine or sine.
            float curvRadius = 40;

            // fAmount / sin is where the fold line meets the vertical edge. If that is past the
            // page height w, or the angle is near zero, the line crosses both top and bottom edges
            // and a strip is cut. Otherwise the line cuts a corner triangle. Example: finger
            // (-30,-40) gives length 50 and sin 0.8, so the crossing is 62.5, a corner cut when w
            // is 100 and a strip when w is 50.
            if (fAngleSin < 0.000001 || (fAmount / fAngleSin) > w)
            {
                // Where the fold line crosses the horizontal edge on the finger's side, measured
                // inward from the folding edge. Finger (-30,-40) gives 50 / 0.6 ≈ 83.33.
                float moveAmount = fAmount / fAngleCos;
                // Crossing on the opposite horizontal edge, shifted back by w times the tangent.
                // With the numbers above and w = 50, this is 83.33 − 50 × 0.8 / 0.6 ≈ 16.67.
                float amountToOriginalPos = moveAmount - w * fAngleSin / fAngleCos;

                // Dividing by the cosine turns the perpendicular shadow width into a width along
                // the horizontal edge, matching how moveAmount is measured.
                curvRadius /= fAngleCos;

                // Clamping the ratio and multiplying back gives min(amount, curvRadius). With a
                // curvRadius of 40, a moveAmount of 25 gives radiusX1 = 25, and 100 gives 40.
                float moveAmountPercent = Mathf.Clamp01(moveAmount / curvRadius);
                float amountToOriginalPosPercent = Mathf.Clamp01(amountToOriginalPos / curvRadius);

                // As in the corner case, a strip shrinks when the fold is closer than its width to
                // the edge it crosses, so it never reaches past the page.
                float radiusX1 = moveAmountPercent * curvRadius;
                float radiusX2 = amountToOriginalPosPercent * curvRadius;

                Vector3 tv1 = new Vector3(mFingerAmount.x < 0 ? -radiusX1 : radiusX1, 0, 0);
                // Vector3.Reflect mirrors tv1 across the fold line, because its normal is the
                // finger direction. Subtracting tv2 from a fold point places a vertex at the
                // mirror image of the point radiusX1 beyond the fold, that is, on the flap side.
                Vector3 tv2 = Vector3.Reflect(tv1, -Vector3.Normalize(mFingerAmount));

                Vector3 tv3 = new Vector3(mFingerAmount.x < 0 ? -radiusX2 : radiusX2, 0, 0);
                Vector3 tv4 = Vector3.Reflect(tv3, -Vector3.Normalize(mFingerAmount));

                // Shadow mode treats y == 0 as the bottom-edge case, because it tests y < 0. The
                // plain non-inverted path tests y <= 0 instead.
                if (mFingerAmount.y < 0)
                {
                    if (mFingerAmount.x < 0)
                    {
                        // First quad: the mirrored offsets on the flap side and the fold line
                        // itself, mapped to the 0..0.5 half of the texture. The fold-line vertices
                        // get u = 0.5.
                        mTempPos[0] = new Vector2(v.z - moveAmount - tv2.x, v.w - tv2.y);
                        mTempPos[1] = new Vector2(v.z - moveAmount, v.w);
                        mTempPos[2] = new Vector2(v.z - amountToOriginalPos, v.y);
                        mTempPos[3] = new Vector2(mTempPos[2].x - tv4.x, mTempPos[2].y - tv4.y);

                        mTempUVs[0] = new Vector2(0, 1);
                        mTempUVs[1] = new Vector2(0.5f, 1);
                        mTempUVs[2] = new Vector2(0.5f, 0);
                        mTempUVs[3] = new Vector2(0, 0);

                        // The first quad must be copied out here, because the same scratch arrays
                        // are reused for the second quad.
                        for (int i = 0; i < 4; ++i)
                        {
                            verts.Add(mTempPos[i]);
                            uvs.Add(mTempUVs[i]);
                            cols.Add(col);
                        }

                        // Second quad: from the fold line toward the folding edge by radiusX1 at
                        // the top and radiusX2 at the bottom, mapped to the 0.5..1 half.
                        mTempPos[0] = new Vector2(v.z - moveAmount, v.w);
                        mTempPos[1] = new Vector2(v.z - moveAmount + radiusX1, v.w);
                        mTempPos[2] = new Vector2(v.z - amountToOriginalPos + radiusX2, v.y);
                        mTempPos[3] = new Vector2(v.z - amountToOriginalPos, v.y);

                        mTempUVs[0] = new Vector2(0.5f, 1);
                        mTempUVs[1] = new Vector2(1, 1);
                        mTempUVs[2] = new Vector2(1, 0);
                        mTempUVs[3] = new Vector2(0.5f, 0);
                    }
                    else
                    {
                        // Left-edge case: the same two quads, mirrored, with the fold points
                        // measured from v.x and the UV halves swapped left to right.
                        mTempPos[0] = new Vector2(v.x + moveAmount, v.w);
                        mTempPos[1] = new Vector2(mTempPos[0].x - tv2.x, mTempPos[0].y - tv2.y);
                        mTempPos[2] = new Vector2(v.x + amountToOriginalPos - tv4.x, v.y - tv4.y);
                        mTempPos[3] = new Vector2(v.x + amountToOriginalPos, v.y);

                        mTempUVs[0] = new Vector2(0.5f, 1);
                        mTempUVs[1] = new Vector2(0, 1);
                        mTempUVs[2] = new Vector2(0, 0);
                        mTempUVs[3] = new Vector2(0.5f, 0);

                        for (int i = 0; i < 4; ++i)
                        {
                            verts.Add(mTempPos[i]);
                            uvs.Add(mTempUVs[i]);
                            cols.Add(col);
                        }

                        mTempPos[0] = new Vector2(v.x + moveAmount - radiusX1, v.w);
                        mTempPos[1] = new Vector2(v.x + moveAmount, v.w);
                        mTempPos[2] = new Vector2(v.x + amountToOriginalPos, v.y);
                        mTempPos[3] = new Vector2(v.x + amountToOriginalPos - radiusX2, v.y);

                        mTempUVs[0] = new Vector2(1, 1);
                        mTempUVs[1] = new Vector2(0.5f, 1);
                        mTempUVs[2] = new Vector2(0.5f, 0);
                        mTempUVs[3] = new Vector2(1, 0);
                    }
                }
                else
                {
                    if (mFingerAmount.x < 0)
                    {
                        // Bottom-edge case: moveAmount is measured along v.y and
                        // amountToOriginalPos along v.w, so the flap-side quad lies above the fold
                        // instead of below.
                        mTempPos[0] = new Vector2(v.z - moveAmount, v.y);
                        mTempPos[1] = new Vector2(mTempPos[0].x - tv2.x, mTempPos[0].y - tv2.y);
                        mTempPos[2] = new Vector2(v.z - amountToOriginalPos - tv4.x, v.w - tv4.y);
                        mTempPos[3] = new Vector2(v.z - amountToOriginalPos, v.w);

                        mTempUVs[0] = new Vector2(0.5f, 0);
                        mTempUVs[1] = new Vector2(0, 0);
                        mTempUVs[2] = new Vector2(0, 1);
                        mTempUVs[3] = new Vector2(0.5f, 1);

                        for (int i = 0; i < 4; ++i)
                        {
                            verts.Add(mTempPos[i]);
                            uvs.Add(mTempUVs[i]);
                            cols.Add(col);
                        }

                        mTempPos[0] = new Vector2(v.z - moveAmount, v.y);
                        mTempPos[1] = new Vector2(v.z - amountToOriginalPos, v.w);
                        mTempPos[2] = new Vector2(v.z - amountToOriginalPos + radiusX2, v.w);
                        mTempPos[3] = new Vector2(v.z - moveAmount + radiusX1, v.y);

                        mTempUVs[0] = new Vector2(0.5f, 0);
                        mTempUVs[1] = new Vector2(0.5f, 1);
                        mTempUVs[2] = new Vector2(1, 1);
                        mTempUVs[3] = new Vector2(1, 0);
                    }
                    else
                    {
                        mTempPos[0] = new Vector2(v.x + moveAmount, v.y);
                        mTempPos[1] = new Vector2(mTempPos[0].x - tv2.x, mTempPos[0].y - tv2.y);
                        mTempPos[2] = new Vector2(v.x + amountToOriginalPos - tv4.x, v.w - tv4.y);
                        mTempPos[3] = new Vector2(v.x + amountToOriginalPos, v.w);

                        mTempUVs[0] = new Vector2(0.5f, 0);
                        mTempUVs[1] = new Vector2(0, 0);
                        mTempUVs[2] = new Vector2(0, 1);
                        mTempUVs[3] = new Vector2(0.5f, 1);

                        for (int i = 0; i < 4; ++i)
                        {
                            verts.Add(mTempPos[i]);
                            uvs.Add(mTempUVs[i]);
                            cols.Add(col);
                        }

                        mTempPos[0] = new Vector2(v.x + moveAmount - radiusX1, v.y);
                        mTempPos[1] = new Vector2(v.x + moveAmount, v.y);
                        mTempPos[2] = new Vector2(v.x + amountToOriginalPos, v.w);
                        mTempPos[3] = new Vector2(v.x + amountToOriginalPos - radiusX2, v.w);

                        mTempUVs[0] = new Vector2(1, 1);
                        mTempUVs[1] = new Vector2(0.5f, 1);
                        mTempUVs[2] = new Vector2(0.5f, 0);
                        mTempUVs[3] = new Vector2(1, 0);
                    }
                }

                // Copies out the second quad built by whichever of the four branches ran, bringing
                // shadow strip mode to 8 vertices.
                for (int i = 0; i < 4; ++i)
                {
                    verts.Add(mTempPos[i]);
                    uvs.Add(mTempUVs[i]);
                    cols.Add(col);
                }
            }
            else
            {
                // Corner case: the fold line meets the horizontal edge at fAmountCos and the
                // vertical edge at fAmountSin, both measured from the folding corner.
                float fAmountCos = fAmount / fAngleCos;
                float fAmountSin = fAmount / fAngleSin;

                float fRadiusCos = curvRadius / fAngleCos;
                float fRadiusSin = curvRadius / fAngleSin;

                // Both ratios reduce to fAmount / curvRadius, so both radii shrink together.
                // Example: fAmount 20 at 45 degrees gives 0.5, and fRadiusCos = fRadiusSin ≈
                // 28.28, which is a 20-unit-wide band perpendicular to the fold.
                float fPercent0 = Mathf.Clamp01(fAmountCos / fRadiusCos);
                float fPercent1 = Mathf.Clamp01(fAmountSin / fRadiusSin);

                fRadiusCos = fPercent0 * fRadiusCos;
                fRadiusSin = fPercent1 * fRadiusSin;

                Vector3 tv1 = new Vector3(mFingerAmount.x < 0 ? -fRadiusCos : fRadiusCos, 0, 0);
                Vector3 tv2 = Vector3.Reflect(tv1, -Vector3.Normalize(mFingerAmount));

                // Unlike the strip case, the second offset runs along y, because this end of the
                // fold line lies on a vertical edge.
                Vector3 tv3 = new Vector3(0, mFingerAmount.y < 0 ? -fRadiusSin : fRadiusSin, 0);
                Vector3 tv4 = Vector3.Reflect(tv3, -Vector3.Normalize(mFingerAmount));

                if (mFingerAmount.y < 0)
                {
                    if (mFingerAmount.x < 0)
                    {
                        // Flap-side quad: the two fold-line ends and their mirrored offsets. It is
                        // mapped to the 0..0.5 half, with the fold-line vertices at u = 0.5.
                        mTempPos[0] = new Vector2(v.z - fAmountCos - tv2.x, v.w - tv2.y);
                        mTempPos[1] = new Vector2(v.z - fAmountCos, v.w);
                        mTempPos[2] = new Vector2(v.z, v.w - fAmountSin);
                        mTempPos[3] = new Vector2(mTempPos[2].x - tv4.x, mTempPos[2].y - tv4.y);

                        mTempUVs[0] = new Vector2(0, 1);
                        mTempUVs[1] = new Vector2(0.5f, 1);
                        mTempUVs[2] = new Vector2(0.5f, 0);
                        mTempUVs[3] = new Vector2(0, 0);

                        for (int i = 0; i < 4; ++i)
                        {
                            verts.Add(mTempPos[i]);
                            uvs.Add(mTempUVs[i]);
                            cols.Add(col);
                        }

                        // The band between the fold line and the folding corner, shifted by
                        // fRadiusCos along the top edge and by fRadiusSin down the side edge.
                        mTempPos[0] = new Vector2(v.z - fAmountCos, v.w);
                        mTempPos[1] = new Vector2(v.z - fAmountCos + fRadiusCos, v.w);
                        mTempPos[2] = new Vector2(v.z, v.w - fAmountSin + fRadiusSin);
                        mTempPos[3] = new Vector2(v.z, v.w - fAmountSin);

                        mTempUVs[0] = new Vector2(0.5f, 1);
                        mTempUVs[1] = new Vector2(1, 1);
                        mTempUVs[2] = new Vector2(1, 0);
                        mTempUVs[3] = new Vector2(0.5f, 0);
                    }
                    else
                    {
                        mTempPos[0] = new Vector2(v.x + fAmountCos, v.w);
                        mTempPos[1] = new Vector2(mTempPos[0].x - tv2.x, mTempPos[0].y - tv2.y);
                        mTempPos[2] = new Vector2(v.x - tv4.x, v.w - fAmountSin - tv4.y);
                        mTempPos[3] = new Vector2(v.x, v.w - fAmountSin);

                        mTempUVs[0] = new Vector2(0.5f, 1);
                        mTempUVs[1] = new Vector2(0, 1);
                        mTempUVs[2] = new Vector2(0, 0);
                        mTempUVs[3] = new Vector2(0.5f, 0);

                        for (int i = 0; i < 4; ++i)
                        {
                            verts.Add(mTempPos[i]);
                            uvs.Add(mTempUVs[i]);
                            cols.Add(col);
                        }

                        mTempPos[0] = new Vector2(v.x + fAmountCos - fRadiusCos, v.w);
                        mTempPos[1] = new Vector2(v.x + fAmountCos, v.w);
                        mTempPos[2] = new Vector2(v.x, v.w - fAmountSin);
                        mTempPos[3] = new Vector2(v.x, v.w - fAmountSin + fRadiusSin);

                        mTempUVs[0] = new Vector2(1, 1);
                        mTempUVs[1] = new Vector2(0.5f, 1);
                        mTempUVs[2] = new Vector2(0.5f, 0);
                        mTempUVs[3] = new Vector2(1, 0);
                    }
                }
                else
                {
                    if (mFingerAmount.x < 0)
                    {
                        // Bottom corner: the vertical crossing is measured up from v.y. The
                        // flap-side offsets therefore point upward from the fold.
                        mTempPos[0] = new Vector2(v.z - fAmountCos, v.y);
                        mTempPos[1] = new Vector2(mTempPos[0].x - tv2.x, mTempPos[0].y - tv2.y);
                        mTempPos[2] = new Vector2(v.z - tv4.x, v.y + fAmountSin - tv4.y);
                        mTempPos[3] = new Vector2(v.z, v.y + fAmountSin);

                        mTempUVs[0] = new Vector2(0.5f, 0);
                        mTempUVs[1] = new Vector2(0, 0);
                        mTempUVs[2] = new Vector2(0, 1);
                        mTempUVs[3] = new Vector2(0.5f, 1);

                        for (int i = 0; i < 4; ++i)
                        {
                            verts.Add(mTempPos[i]);
                            uvs.Add(mTempUVs[i]);
                            cols.Add(col);
                        }

                        mTempPos[0] = new Vector2(v.z - fAmountCos, v.y);
                        mTempPos[1] = new Vector2(v.z, v.y + fAmountSin);
                        mTempPos[2] = new Vector2(v.z, v.y + fAmountSin - fRadiusSin);
                        mTempPos[3] = new Vector2(v.z - fAmountCos + fRadiusCos, v.y);

                        mTempUVs[0] = new Vector2(0.5f, 0);
                        mTempUVs[1] = new Vector2(0.5f, 1);
                        mTempUVs[2] = new Vector2(1, 1);
                        mTempUVs[3] = new Vector2(1, 0);
                    }
                    else
                    {
                        mTempPos[0] = new Vector2(v.x + fAmountCos, v.y);
                        mTempPos[1] = new Vector2(mTempPos[0].x - tv2.x, mTempPos[0].y - tv2.y);
                        mTempPos[2] = new Vector2(v.x - tv4.x, v.y + fAmountSin - tv4.y);
                        mTempPos[3] = new Vector2(v.x, v.y + fAmountSin);

                        mTempUVs[0] = new Vector2(0.5f, 0);
                        mTempUVs[1] = new Vector2(0, 0);
                        mTempUVs[2] = new Vector2(0, 1);
                        mTempUVs[3] = new Vector2(0.5f, 1);

                        for (int i = 0; i < 4; ++i)
                        {
                            verts.Add(mTempPos[i]);
                            uvs.Add(mTempUVs[i]);
                            cols.Add(col);
                        }

                        mTempPos[0] = new Vector2(v.x + fAmountCos - fRadiusCos, v.y);
                        mTempPos[1] = new Vector2(v.x + fAmountCos, v.y);
                        mTempPos[2] = new Vector2(v.x, v.y + fAmountSin);
                        mTempPos[3] = new Vector2(v.x, v.y + fAmountSin - fRadiusSin);

                        mTempUVs[0] = new Vector2(1, 1);
                        mTempUVs[1] = new Vector2(0.5f, 1);
                        mTempUVs[2] = new Vector2(0.5f, 0);
                        mTempUVs[3] = new Vector2(1, 0);
                    }
                }

                // Copies out the second shadow quad of the corner case.
                for (int i = 0; i < 4; ++i)
                {
                    verts.Add(mTempPos[i]);
                    uvs.Add(mTempUVs[i]);
                    cols.Add(col);
                }
            }
        }
        else
        {
            // Plain path: the same strip/corner test as in shadow mode, but the positions and UVs
            // follow the cut page, and the UVs come from uvRect.
            if (fAngleSin < 0.000001 || (fAmount / fAngleSin) > w)
            {
                float moveAmount = fAmount / fAngleCos;
                float amountToOriginalPos = moveAmount - w * fAngleSin / fAngleCos;

                // Non-inverted strip: one quad covering the page minus the strip between the fold
                // line and the folding edge.
                if (!mInvert)
                {
                    // Here y == 0 counts as the top-edge case, so a purely horizontal finger puts
                    // moveAmount on the top edge. Because the tangent is 0, both crossings are
                    // equal and the cut is vertical.
                    if (mFingerAmount.y <= 0)
                    {
                        if (mFingerAmount.x < 0)
                        {
                            // Right-edge fold: the quad keeps the left edge whole and ends at the
                            // two fold crossings, whose order follows the slant of the line.
                            mTempPos[0] = new Vector2(v.x, v.y);
                            mTempPos[1] = new Vector2(v.x, v.w);
                            mTempPos[2] = new Vector2(v.z - moveAmount, v.w);
                            mTempPos[3] = new Vector2(v.z - amountToOriginalPos, v.y);
                        }
                        else
                        {
                            mTempPos[0] = new Vector2(v.x + moveAmount, v.w);
                            mTempPos[1] = new Vector2(v.z, v.w);
                            mTempPos[2] = new Vector2(v.z, v.y);
                            mTempPos[3] = new Vector2(v.x + amountToOriginalPos, v.y);
                        }
                    }
                    else
                    {
                        if (mFingerAmount.x < 0)
                        {
                            mTempPos[0] = new Vector2(v.x, v.y);
                            mTempPos[1] = new Vector2(v.x, v.w);
                            mTempPos[2] = new Vector2(v.z - amountToOriginalPos, v.w);
                            mTempPos[3] = new Vector2(v.z - moveAmount, v.y);
                        }
                        else
                        {
                            mTempPos[0] = new Vector2(v.x + amountToOriginalPos, v.w);
                            mTempPos[1] = new Vector2(v.z, v.w);
                            mTempPos[2] = new Vector2(v.z, v.y);
                            mTempPos[3] = new Vector2(v.x + moveAmount, v.y);
                        }
                    }

                    // UVs follow the same cut as a share of the page width. For a right-edge fold
                    // u is measured back from uMaxWhole, and for a left-edge fold forward from
                    // uMinWhole.
                    if (mFingerAmount.y <= 0)
                    {
                        if (mFingerAmount.x < 0)
                        {
                            mTempUVs[0] = new Vector2(uMinWhole, vMinWhole);
                            mTempUVs[1] = new Vector2(uMinWhole, vMaxWhole);
                            // Example: l = 200, moveAmount = 50 and a full 0..1 uvRect give u = 1
                            // − 0.25 = 0.75 at that vertex.
                            mTempUVs[2] = new Vector2(-u * (moveAmount / l) + uMaxWhole, vMaxWhole);
                            mTempUVs[3] = new Vector2(-u * (amountToOriginalPos / l) + uMaxWhole, vMinWhole);
                        }
                        else
                        {
                            mTempUVs[0] = new Vector2(u * (moveAmount / l) + uMinWhole, vMaxWhole);
                            mTempUVs[1] = new Vector2(uMaxWhole, vMaxWhole);
                            mTempUVs[2] = new Vector2(uMaxWhole, vMinWhole);
                            mTempUVs[3] = new Vector2(u * (amountToOriginalPos / l) + uMinWhole, vMinWhole);
                        }
                    }
                    else
                    {
                        if (mFingerAmount.x < 0)
                        {
                            mTempUVs[0] = new Vector2(uMinWhole, vMinWhole);
                            mTempUVs[1] = new Vector2(uMinWhole, vMaxWhole);
                            mTempUVs[2] = new Vector2(-u * (amountToOriginalPos / l) + uMaxWhole, vMaxWhole);
                            mTempUVs[3] = new Vector2(-u * (moveAmount / l) + uMaxWhole, vMinWhole);
                        }
                        else
                        {
                            mTempUVs[0] = new Vector2(u * (amountToOriginalPos / l) + uMinWhole, vMaxWhole);
                            mTempUVs[1] = new Vector2(uMaxWhole, vMaxWhole);
                            mTempUVs[2] = new Vector2(uMaxWhole, vMinWhole);
                            mTempUVs[3] = new Vector2(u * (moveAmount / l) + uMinWhole, vMinWhole);
                        }
                    }

                    for (int i = 0; i < 4; ++i)
                    {
                        verts.Add(mTempPos[i]);
                        uvs.Add(mTempUVs[i]);
                        cols.Add(col);
                    }
                }
                else
                {
                    // Inverted strip: one quad for the flap. Its far edge is built from the page
                    // corners mirrored across the fold line, using the full crossing lengths
                    // instead of shadow radii.
                    Vector3 tv1 = new Vector3(mFingerAmount.x < 0 ? -moveAmount : moveAmount, 0, 0);
                    Vector3 tv2 = Vector3.Reflect(tv1, -Vector3.Normalize(mFingerAmount));

                    Vector3 tv3 = new Vector3(mFingerAmount.x < 0 ? -amountToOriginalPos : amountToOriginalPos, 0, 0);
                    Vector3 tv4 = Vector3.Reflect(tv3, -Vector3.Normalize(mFingerAmount));

                    if (mFingerAmount.y < 0)
                    {
                        if (mFingerAmount.x < 0)
                        {
                            // Subtracting tv2 from the top fold point gives the top-right corner's
                            // mirror image. With finger (-30,-40) and moveAmount m, that is (v.z −
                            // 0.72m, v.w − 0.96m).
                            mTempPos[0] = new Vector2(v.z - moveAmount - tv2.x, v.w - tv2.y);
                            mTempPos[1] = new Vector2(v.z - moveAmount, v.w);
                            mTempPos[2] = new Vector2(v.z - amountToOriginalPos, v.y);
                            mTempPos[3] = new Vector2(mTempPos[2].x - tv4.x, mTempPos[2].y - tv4.y);

                            // The flap samples a strip of width moveAmount / l of uvRect from the
                            // side opposite the folding edge. uMinWhole lands on the mirrored
                            // corner, so the texture reads back to front across the fold.
                            mTempUVs[0] = new Vector2(uMinWhole, vMaxWhole);
                            mTempUVs[1] = new Vector2(u * (moveAmount / l) + uMinWhole, vMaxWhole);
                            mTempUVs[2] = new Vector2(u * (amountToOriginalPos / l) + uMinWhole, vMinWhole);
                            mTempUVs[3] = new Vector2(uMinWhole, vMinWhole);
                        }
                        else
                        {
                            mTempPos[0] = new Vector2(v.x + moveAmount, v.w);
                            mTempPos[1] = new Vector2(mTempPos[0].x - tv2.x, mTempPos[0].y - tv2.y);
                            mTempPos[2] = new Vector2(v.x + amountToOriginalPos - tv4.x, v.y - tv4.y);
                            mTempPos[3] = new Vector2(v.x + amountToOriginalPos, v.y);

                            mTempUVs[0] = new Vector2(uMaxWhole - (moveAmount / l * u), vMaxWhole);
                            mTempUVs[1] = new Vector2(uMaxWhole, vMaxWhole);
                            mTempUVs[2] = new Vector2(uMaxWhole, vMinWhole);
                            mTempUVs[3] = new Vector2(uMaxWhole - (amountToOriginalPos / l * u), vMinWhole);
                        }
                    }
                    else
                    {
                        if (mFingerAmount.x < 0)
                        {
                            mTempPos[0] = new Vector2(v.z - moveAmount, v.y);
                            mTempPos[1] = new Vector2(mTempPos[0].x - tv2.x, mTempPos[0].y - tv2.y);
                            mTempPos[2] = new Vector2(v.z - amountToOriginalPos - tv4.x, v.w - tv4.y);
                            mTempPos[3] = new Vector2(v.z - amountToOriginalPos, v.w);

                            mTempUVs[0] = new Vector2(u * (moveAmount / l) + uMinWhole, vMinWhole);
                            mTempUVs[1] = new Vector2(uMinWhole, vMinWhole);
                            mTempUVs[2] = new Vector2(uMinWhole, vMaxWhole);
                            mTempUVs[3] = new Vector2(u * (amountToOriginalPos / l) + uMinWhole, vMaxWhole);
                        }
                        else
                        {
                            mTempPos[0] = new Vector2(v.x + moveAmount, v.y);
                            mTempPos[1] = new Vector2(mTempPos[0].x - tv2.x, mTempPos[0].y - tv2.y);
                            mTempPos[2] = new Vector2(v.x + amountToOriginalPos - tv4.x, v.w - tv4.y);
                            mTempPos[3] = new Vector2(v.x + amountToOriginalPos, v.w);

                            mTempUVs[0] = new Vector2(uMaxWhole - (moveAmount / l * u), vMinWhole);
                            mTempUVs[1] = new Vector2(uMaxWhole, vMinWhole);
                            mTempUVs[2] = new Vector2(uMaxWhole, vMaxWhole);
                            mTempUVs[3] = new Vector2(uMaxWhole - (amountToOriginalPos / l * u), vMaxWhole);
                        }
                    }

                    for (int i = 0; i < 4; ++i)
                    {
                        verts.Add(mTempPos[i]);
                        uvs.Add(mTempUVs[i]);
                        cols.Add(col);
                    }
                }
            }
            else
            {
                // Corner cut without shadow, using the two crossing lengths from the folding
                // corner.
                float fAmountCos = fAmount / fAngleCos;
                float fAmountSin = fAmount / fAngleSin;

                // Non-inverted corner: the page minus a triangle is split into a trapezoid band
                // next to the cut edge plus a full-width rectangle, giving 8 vertices.
                if (!mInvert)
                {
                    if (mFingerAmount.y <= 0)
                    {
                        if (mFingerAmount.x < 0)
                        {
                            // Top-right fold: a trapezoid from v.w − fAmountSin up to the top
                            // edge, with its right-top corner replaced by the two fold crossings.
                            mTempPos[0] = new Vector2(v.x, v.w - fAmountSin);
                            mTempPos[1] = new Vector2(v.x, v.w);
                            mTempPos[2] = new Vector2(v.z - fAmountCos, v.w);
                            mTempPos[3] = new Vector2(v.z, v.w - fAmountSin);

                            // v is reduced by the same share of the UV height that fAmountSin
                            // takes of the page height. For example, fAmountSin 62.5 on w = 100
                            // with r = 1 gives vMaxWhole − 0.625.
                            mTempUVs[0] = new Vector2(uMinWhole, vMaxWhole - r * fAmountSin / w);
                            mTempUVs[1] = new Vector2(uMinWhole, vMaxWhole);
                            mTempUVs[2] = new Vector2(u * (1 - fAmountCos / l) + uMinWhole, vMaxWhole);
                            mTempUVs[3] = new Vector2(uMaxWhole, vMaxWhole - r * fAmountSin / w);

                            for (int i = 0; i < 4; ++i)
                            {
                                verts.Add(mTempPos[i]);
                                uvs.Add(mTempUVs[i]);
                                cols.Add(col);
                            }
                        }
                        else
                        {
                            mTempPos[0] = new Vector2(v.x, v.w - fAmountSin);
                            mTempPos[1] = new Vector2(v.x + fAmountCos, v.w);
                            mTempPos[2] = new Vector2(v.z, v.w);
                            mTempPos[3] = new Vector2(v.z, v.w - fAmountSin);

                            mTempUVs[0] = new Vector2(uMinWhole, vMaxWhole - r * fAmountSin / w);
                            mTempUVs[1] = new Vector2(uMinWhole + fAmountCos / l * u, vMaxWhole);
                            mTempUVs[2] = new Vector2(uMaxWhole, vMaxWhole);
                            mTempUVs[3] = new Vector2(uMaxWhole, vMaxWhole - r * fAmountSin / w);

                            for (int i = 0; i < 4; ++i)
                            {
                                verts.Add(mTempPos[i]);
                                uvs.Add(mTempUVs[i]);
                                cols.Add(col);
                            }
                        }

                        // The rest of the page below the band is a plain rectangle with uncropped
                        // horizontal UVs.
                        mTempPos[0] = new Vector2(v.x, v.y);
                        mTempPos[1] = new Vector2(v.x, v.w - fAmountSin);
                        mTempPos[2] = new Vector2(v.z, v.w - fAmountSin);
                        mTempPos[3] = new Vector2(v.z, v.y);

                        mTempUVs[0] = new Vector2(uMinWhole, vMinWhole);
                        mTempUVs[1] = new Vector2(uMinWhole, vMaxWhole - r * fAmountSin / w);
                        mTempUVs[2] = new Vector2(uMaxWhole, vMaxWhole - r * fAmountSin / w);
                        mTempUVs[3] = new Vector2(uMaxWhole, vMinWhole);

                        for (int i = 0; i < 4; ++i)
                        {
                            verts.Add(mTempPos[i]);
                            uvs.Add(mTempUVs[i]);
                            cols.Add(col);
                        }
                    }
                    else
                    {
                        // Bottom-edge fold: the untouched rectangle is emitted first, followed by
                        // the trapezoid at the bottom.
                        mTempPos[0] = new Vector2(v.x, v.y + fAmountSin);
                        mTempPos[1] = new Vector2(v.x, v.w);
                        mTempPos[2] = new Vector2(v.z, v.w);
                        mTempPos[3] = new Vector2(v.z, v.y + fAmountSin);

                        mTempUVs[0] = new Vector2(uMinWhole, vMinWhole + r * fAmountSin / w);
                        mTempUVs[1] = new Vector2(uMinWhole, vMaxWhole);
                        mTempUVs[2] = new Vector2(uMaxWhole, vMaxWhole);
                        mTempUVs[3] = new Vector2(uMaxWhole, vMinWhole + r * fAmountSin / w);

                        for (int i = 0; i < 4; ++i)
                        {
                            verts.Add(mTempPos[i]);
                            uvs.Add(mTempUVs[i]);
                            cols.Add(col);
                        }

                        if (mFingerAmount.x < 0)
                        {
                            mTempPos[0] = new Vector2(v.x, v.y);
                            mTempPos[1] = new Vector2(v.x, v.y + fAmountSin);
                            mTempPos[2] = new Vector2(v.z, v.y + fAmountSin);
                            mTempPos[3] = new Vector2(v.z - fAmountCos, v.y);

                            mTempUVs[0] = new Vector2(uMinWhole, vMinWhole);
                            mTempUVs[1] = new Vector2(uMinWhole, vMinWhole + r * fAmountSin / w);
                            mTempUVs[2] = new Vector2(uMaxWhole, vMinWhole + r * fAmountSin / w);
                            mTempUVs[3] = new Vector2(u * (1 - fAmountCos / l) + uMinWhole, vMinWhole);

                            for (int i = 0; i < 4; ++i)
                            {
                                verts.Add(mTempPos[i]);
                                uvs.Add(mTempUVs[i]);
                                cols.Add(col);
                            }
                        }
                        else
                        {
                            mTempPos[0] = new Vector2(v.x + fAmountCos, v.y);
                            mTempPos[1] = new Vector2(v.x, v.y + fAmountSin);
                            mTempPos[2] = new Vector2(v.z, v.y + fAmountSin);
                            mTempPos[3] = new Vector2(v.z, v.y);

                            mTempUVs[0] = new Vector2(uMinWhole + u * fAmountCos / l, vMinWhole);
                            mTempUVs[1] = new Vector2(uMinWhole, vMinWhole + r * fAmountSin / w);
                            mTempUVs[2] = new Vector2(uMaxWhole, vMinWhole + r * fAmountSin / w);
                            mTempUVs[3] = new Vector2(uMaxWhole, vMinWhole);

                            for (int i = 0; i < 4; ++i)
                            {
                                verts.Add(mTempPos[i]);
                                uvs.Add(mTempUVs[i]);
                                cols.Add(col);
                            }
                        }
                    }
                }
                else
                {
                    // Inverted corner: the flap is a triangle, sent as a quad whose fourth vertex
                    // repeats the first.
                    if (mFingerAmount.y < 0)
                    {
                        if (mFingerAmount.x < 0)
                        {
                            // The corner plus twice fingerAmount is the corner's mirror image
                            // across the fold line, because the line lies perpendicular to the
                            // finger at its full length. Finger (-30,-40) puts this apex at (v.z −
                            // 60, v.w − 80).
                            mTempPos[0] = new Vector2(v.z + mFingerAmount.x * 2, v.w + mFingerAmount.y * 2);
                            mTempPos[1] = new Vector2(v.z - fAmountCos, v.w);
                            mTempPos[2] = new Vector2(v.z, v.w - fAmountSin);
                            // The repeated vertex keeps the four-vertices-per-quad layout while
                            // drawing only a triangle.
                            mTempPos[3] = mTempPos[0];

                            mTempUVs[0] = new Vector2(uMinWhole, vMaxWhole);
                            mTempUVs[1] = new Vector2(u * (fAmountCos / l) + uMinWhole, vMaxWhole);
                            mTempUVs[2] = new Vector2(uMinWhole, vMaxWhole - r * fAmountSin / w);
                            mTempUVs[3] = mTempUVs[0];
                        }
                        else
                        {
                            mTempPos[0] = new Vector2(v.x + fAmountCos, v.w);
                            mTempPos[1] = new Vector2(v.x + mFingerAmount.x * 2, v.w + mFingerAmount.y * 2);
                            mTempPos[2] = new Vector2(v.x, v.w - fAmountSin);
                            mTempPos[3] = mTempPos[0];

                            // The flap samples the texture corner opposite the folding one,
                            // cropped to the same shares of width and height as the cut.
                            mTempUVs[0] = new Vector2(uMaxWhole - fAmountCos / l * u, vMaxWhole);
                            mTempUVs[1] = new Vector2(uMaxWhole, vMaxWhole);
                            mTempUVs[2] = new Vector2(uMaxWhole, vMaxWhole - r * fAmountSin / w);
                            mTempUVs[3] = mTempUVs[0];
                        }
                    }
                    else
                    {
                        if (mFingerAmount.x < 0)
                        {
                            mTempPos[0] = new Vector2(v.z - fAmountCos, v.y);
                            mTempPos[1] = new Vector2(v.z + mFingerAmount.x * 2, v.y + mFingerAmount.y * 2);
                            mTempPos[2] = new Vector2(v.z, v.y + fAmountSin);
                            mTempPos[3] = mTempPos[0];

                            mTempUVs[0] = new Vector2(u * (fAmountCos / l) + uMinWhole, vMinWhole);
                            mTempUVs[1] = new Vector2(uMinWhole, vMinWhole);
                            mTempUVs[2] = new Vector2(uMinWhole, vMinWhole + r * fAmountSin / w);
                            mTempUVs[3] = mTempUVs[0];
                        }
                        else
                        {
                            mTempPos[0] = new Vector2(v.x + fAmountCos, v.y);
                            mTempPos[1] = new Vector2(v.x + mFingerAmount.x * 2, v.y + mFingerAmount.y * 2);
                            mTempPos[2] = new Vector2(v.x, v.y + fAmountSin);
                            mTempPos[3] = mTempPos[0];

                            mTempUVs[0] = new Vector2(uMaxWhole - fAmountCos / l * u, vMinWhole);
                            mTempUVs[1] = new Vector2(uMaxWhole, vMinWhole);
                            mTempUVs[2] = new Vector2(uMaxWhole, vMinWhole + r * fAmountSin / w);
                            mTempUVs[3] = mTempUVs[0];
                        }
                    }

                    // Copies out the triangle-as-quad, so an inverted corner fold adds 4 vertices.
                    for (int i = 0; i < 4; ++i)
                    {
                        verts.Add(mTempPos[i]);
                        uvs.Add(mTempUVs[i]);
                        cols.Add(col);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Local rectangle of the widget as (left, bottom, right, top). It is placed by the pivot and
    /// trimmed for odd texture sizes and for the draw region.
    /// </summary>
    public override Vector4 drawingDimensions
	{
		get
		{
			Vector2 offset = pivotOffset;

			// The pivot offset shifts the rect. A centre pivot with size 100 x 50 gives x from −50
			// to 50 and y from −25 to 25.
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;

			Texture tex = mainTexture;

			// With no texture the widget's own size is used for the parity check below.
			int w = (tex != null) ? tex.width : mWidth;
			int h = (tex != null) ? tex.height : mHeight;

			// An odd dimension trims one texel's worth off the far edge. A 101-pixel-wide texture
			// on a 100-wide widget moves x1 in by 100 / 101 ≈ 0.99.
			if ((w & 1) != 0) x1 -= (1f / w) * mWidth;
			if ((h & 1) != 0) y1 -= (1f / h) * mHeight;
			
			// Draw-region edges at exactly 0 or 1 use the rect edges directly. Any other value
			// interpolates between them, so a region of 0.25..0.75 draws the middle half.
			return new Vector4(
				mDrawRegion.x == 0f ? x0 : Mathf.Lerp(x0, x1, mDrawRegion.x),
				mDrawRegion.y == 0f ? y0 : Mathf.Lerp(y0, y1, mDrawRegion.y),
				mDrawRegion.z == 1f ? x1 : Mathf.Lerp(x0, x1, mDrawRegion.z),
                mDrawRegion.w == 1f ? y1 : Mathf.Lerp(y0, y1, mDrawRegion.w));
		}
	}
}
