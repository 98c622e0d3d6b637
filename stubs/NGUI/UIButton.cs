// Stand-in for NGUI's UIButtonColor and UIButton: state colours tweened on the target widget, and the
// onClick EventDelegate list run when the camera sends OnClick to an enabled button.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(0.88f, 0.88f, 0.88f, 1f);
    public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    public float duration = 0.2f;

    protected Color mDefaultColor = Color.white;
    protected UIWidget mWidget;
    protected State mState = State.Normal;
    protected bool mInitDone;

    public Color defaultColor
    {
        get
        {
            if (!mInitDone) OnInit();
            return mDefaultColor;
        }
    }

    protected virtual void Awake()
    {
        if (!mInitDone) OnInit();
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
    }

    /// <summary>
    /// State changes only through this call in this stub; NGUI's UIButtonColor also switches to
    /// Hover and Pressed itself on OnHover and OnPress events.
    /// </summary>
    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone)
        {
            mInitDone = true;
            OnInit();
        }
        if (mState == state) return;
        mState = state;
        Color c = state == State.Hover ? hover : state == State.Pressed ? pressed
            : state == State.Disabled ? disabledColor : mDefaultColor;
        TweenColor tc = TweenColor.Begin(tweenTarget, duration, c);
        if (instant && tc != null)
        {
            tc.value = tc.to;
            tc.enabled = false;
        }
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;

    // Sets the sprite shown in the normal state (on the target's UISprite, as NGUI does).
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sp = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
            if (sp != null && mState == State.Normal) sp.spriteName = value;
        }
    }

    public bool isEnabled
    {
        get
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Collider c = collider;
            return c == null || c.enabled;
        }
    }

    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
