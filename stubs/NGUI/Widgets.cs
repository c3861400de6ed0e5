// Stand-in for NGUI: UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture, UIPanel,
// UIGrid, UITextList, written from the calls in src/.
using System.Collections.Generic;
using UnityEngine;

/// Anything with an alpha that TweenAlpha can fade: a widget or a panel.
public abstract class UIRect : MonoBehaviour
{
    /// One side's anchor: the edge follows the target's point at `relative` (0 bottom, 1 top) plus `absolute` pixels.
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100, height = 100;
    public int depth;
    public AnchorPoint topAnchor = new AnchorPoint();

    public override float alpha { get { return color.a; } set { color.a = Mathf.Clamp01(value); } }

    /// A top anchor with a target moves the top edge; the bottom edge stays, so the height changes.
    protected virtual void Update()
    {
        if (topAnchor.target == null) return;
        Vector3 p = transform.localPosition;
        float bottom = p.y - height * 0.5f;
        Vector3 t = transform.parent != null ? transform.parent.InverseTransformPoint(topAnchor.target.position) : topAnchor.target.position;
        UIWidget w = topAnchor.target.GetComponent<UIWidget>();
        float top = t.y + (w != null ? (topAnchor.relative - 0.5f) * w.height : 0) + topAnchor.absolute;
        height = Mathf.Max(2, Mathf.RoundToInt(top - bottom));
        transform.localPosition = new Vector3(p.x, bottom + height * 0.5f, p.z);
    }
}

/// Sprites and textures can be filled partly (a progress bar).
public class UIBasicSprite : UIWidget
{
    float mFill = 1;
    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Material material;
}

public class UILabel : UIWidget
{
    string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIPanel : UIRect
{
    float mAlpha = 1;
    public int depth;
    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

/// Lays its children out in cells, row by row (or column by column), in sibling order.
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200, cellHeight = 200;
    public int maxPerLine;
    public bool hideInactive = true;

    void Start() { Reposition(); }

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (hideInactive && !child.gameObject.activeSelf) continue;
            int line = maxPerLine > 0 ? i / maxPerLine : 0, cell = maxPerLine > 0 ? i % maxPerLine : i;
            int col = arrangement == Arrangement.Horizontal ? cell : line, row = arrangement == Arrangement.Horizontal ? line : cell;
            child.localPosition = new Vector3(col * cellWidth, -row * cellHeight, child.localPosition.z);
            i++;
        }
    }
}

/// A scrolling text list: keeps the last paragraphHistory lines and shows them on its label.
public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public int paragraphHistory = 100;
    readonly List<string> paragraphs = new List<string>();

    public void Add(string text)
    {
        paragraphs.Add(text);
        while (paragraphs.Count > paragraphHistory) paragraphs.RemoveAt(0);
        Show();
    }

    public void Clear() { paragraphs.Clear(); Show(); }

    void Show() { if (textLabel != null) textLabel.text = string.Join("\n", paragraphs); }
}
