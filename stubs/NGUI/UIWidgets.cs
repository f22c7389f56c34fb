// Stand-in for NGUI's widgets and panels (library not available here): UIRect, UIWidget, UILabel, the sprites, UITexture, UIPanel and UIRoot store what the code sets.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public GameObject anchorTarget;

    public abstract float alpha { get; set; }

    // The nearest UIRect on a parent object.
    public UIRect parent
    {
        get
        {
            Transform t = transform.parent;
            return t != null ? NGUITools.FindInParents<UIRect>(t) : null;
        }
    }

    /// <summary>
    /// Only stores the target in anchorTarget and ignores the four offsets. NGUI's SetAnchor
    /// anchors the left, bottom, right and top edges to the target with these pixel offsets and
    /// updates the widget's rectangle from them.
    /// </summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        anchorTarget = go;
    }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    public float aspectRatio = 1f;
    [SerializeField] protected Vector4 mBorder;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public virtual Vector4 border
    {
        get { return mBorder; }
        set { mBorder = value; }
    }

    // Fraction of the size left and below the transform's origin: (0,0) bottom-left, (1,1) top-right.
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    /// <summary>
    /// Does nothing in this stub. In NGUI it snaps the widget's position to whole pixels, and
    /// simple sprites and textures also take their size from their image.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }

    /// <summary>
    /// Empty here. NGUI flags the widget so that the panel rebuilds its geometry on the next
    /// update.
    /// </summary>
    public void MarkAsChanged()
    {
    }
}

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
        Justified,
    }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    [SerializeField] protected string mText = "";
    [SerializeField] protected int mFontSize = 16;
    [SerializeField] protected NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] protected Effect mEffectStyle = Effect.None;
    [SerializeField] protected Vector2 mEffectDistance = Vector2.one;
    [SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; }
    }

    public NGUIText.Alignment alignment
    {
        get { return mAlignment; }
        set { mAlignment = value; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public Vector2 effectDistance
    {
        get { return mEffectDistance; }
        set { mEffectDistance = value; }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { mOverflow = value; }
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    public enum FillDirection
    {
        Horizontal,
        Vertical,
        Radial90,
        Radial180,
        Radial360,
    }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert;

    public Type type
    {
        get { return mType; }
        set { mType = value; }
    }

    public FillDirection fillDirection
    {
        get { return mFillDirection; }
        set { mFillDirection = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public bool invert
    {
        get { return mInvert; }
        set { mInvert = value; }
    }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] protected string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}

public class UI2DSprite : UIBasicSprite
{
    [SerializeField] protected Sprite mSprite;
    public Sprite nextSprite;

    public Sprite sprite2D
    {
        get { return mSprite; }
        set { mSprite = value; }
    }

    // As in NGUI, a sprite given through nextSprite is shown from the next frame.
    protected virtual void Update()
    {
        if (nextSprite != null)
        {
            if (nextSprite != mSprite)
            {
                sprite2D = nextSprite;
            }
            nextSprite = null;
        }
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] protected Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}

public class UIPanel : UIRect
{
    [SerializeField] protected float mAlpha = 1f;
    [SerializeField] protected int mDepth;
    [SerializeField] protected Vector2 mClipOffset;
    [SerializeField] protected Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] protected string mSortingLayerName;
    [SerializeField] protected int mSortingOrder;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    // Clip area in the panel's local space: centre x, y and size z (width), w (height).
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public string sortingLayerName
    {
        get { return mSortingLayerName; }
        set { mSortingLayerName = value; }
    }

    public int sortingOrder
    {
        get { return mSortingOrder; }
        set { mSortingOrder = value; }
    }

    /// <summary>
    /// Empty here. NGUI's Refresh rebuilds the panel's draw calls at once.
    /// </summary>
    public void Refresh()
    {
    }
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    /// <summary>
    /// This stub always gives manualHeight. In NGUI the value depends on the root's scaling style,
    /// and for the flexible and constrained styles it also depends on the screen height.
    /// </summary>
    public int activeHeight
    {
        get { return manualHeight; }
    }
}
