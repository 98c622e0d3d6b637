// Stand-in for NGUI's NGUITools helpers (AddChild, AddSprite) and RealTime (the clock that keeps
// running while Time.timeScale is 0).
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
        return go;
    }

    /// A new child of go holding a UISprite from the atlas, drawn above the widgets already there.
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        int depth = 0;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
            if (w.depth >= depth) depth = w.depth + 1;
        GameObject child = AddChild(go);
        child.name = "Sprite";
        UISprite sp = child.AddComponent<UISprite>();
        sp.atlas = atlas;
        sp.spriteName = spriteName;
        sp.depth = depth;
        return sp;
    }
}

public static class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
