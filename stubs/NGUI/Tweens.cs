// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenScale): while
// enabled, the value moves from `from` to `to` over `duration` after `delay` (real time unless
// ignoreTimeScale is off); Once disables itself at the end, Loop and PingPong repeat.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;

    float mElapsed;

    public Transform cachedTransform { get { return transform; } }

    protected virtual void OnEnable()
    {
        mElapsed = 0f;
    }

    protected void Update()
    {
        mElapsed += ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float t = mElapsed - delay;
        if (t < 0f) return;
        float d = duration > 0f ? duration : 0f;
        if (style == Style.Once)
        {
            if (t >= d)
            {
                // Ending here runs no finish callbacks and every sample is linear, while NGUI's
                // UITweener applies its animation curve and easing method and runs onFinished when
                // a tween ends.
                Sample(1f);
                enabled = false;
            }
            else Sample(t / d);
        }
        else if (d <= 0f) Sample(1f);
        else
        {
            float cycles = t / d;
            float f = cycles - Mathf.Floor(cycles);
            if (style == Style.PingPong && ((int)cycles & 1) == 1) f = 1f - f;
            Sample(f);
        }
    }

    protected abstract void Sample(float factor);

    /// Starts (or restarts) a tween of type T on go, from its current value.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.style = Style.Once;
        comp.delay = 0f;
        comp.duration = duration;
        comp.mElapsed = 0f;
        comp.enabled = true;
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) return w.alpha;
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p.alpha : 1f;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) w.alpha = value;
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) p.alpha = value;
        }
    }

    protected override void Sample(float f) { value = Mathf.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            return w != null ? w.color : Color.white;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) w.color = value;
        }
    }

    protected override void Sample(float f) { value = Color.Lerp(from, to, f); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        if (go == null) return null;
        TweenColor c = Begin<TweenColor>(go, duration);
        c.from = c.value;
        c.to = color;
        if (duration <= 0f)
        {
            c.Sample(1f);
            c.enabled = false;
        }
        return c;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}
