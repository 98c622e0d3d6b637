// Stand-in for NGUI's widgets and containers (UIWidget, UIBasicSprite, UISprite, UILabel, UITexture,
// UIFont, UIAtlas, UIPanel, UIGrid, UIScrollView). Nothing is drawn: widgets keep their values.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Transform cachedTransform { get { return transform; } }
    public GameObject cachedGameObject { get { return gameObject; } }
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    public Flip flip = Flip.Nothing;
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    // Sprite sizes live in the atlas art, which is not here: the size stays as set.
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont bitmapFont;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIFont : MonoBehaviour { }

public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;

    public Transform cachedTransform { get { return transform; } }
    public GameObject cachedGameObject { get { return gameObject; } }
}

/// Lays its active children out in rows (Horizontal) or columns (Vertical) of cells.
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    protected void Start() { Reposition(); }

    protected void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        int x = 0, y = 0;
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (!c.gameObject.activeSelf) continue;
            Vector3 p = c.localPosition;
            c.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, p.z)
                : new Vector3(cellWidth * y, -cellHeight * x, p.z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragFinished;

    // Nothing is drawn, so the content has no measured extent.
    public Bounds bounds { get { return default(Bounds); } }

    // Scrolling is not simulated (no drag input here).
    public void SetDragAmount(float x, float y, bool updateScrollbars) { }
}
