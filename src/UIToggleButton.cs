/*
 * A label button that also holds an on/off value: SetToggle tints the widget and shows the toggle
 * sprite only while on. SetState replaces the base color tweening so that the normal state tweens
 * to toggleColor while on and to the default color while off.
 */
using UnityEngine;

public class UIToggleButton : UILableButton
{
    public UISprite toggle;
    public Color toggleColor;
    private bool mIsActive = true;

    public bool ToggleValue
    {
        get
        {
            return mIsActive;
        }
        set
        {
            SetToggle(value);
        }
    }

    public void SetToggle(bool value)
    {
        mWidget.color = (value)? toggleColor: defaultColor;
        mIsActive = value;
        toggle.enabled = value;
    }

    public override void SetState(State state, bool instant)
    {
        // Runs OnInit once, on the first state change, before any colors are read.
        if (!mInitDone)
        {
            mInitDone = true;
            OnInit();
        }

        if (mState != state)
        {
            mState = state;

            TweenColor tc;

            switch (mState)
            {
                case State.Hover:
                tc = TweenColor.Begin(tweenTarget, duration, hover);
                break;

                case State.Pressed:
                tc = TweenColor.Begin(tweenTarget, duration, pressed);
                break;

                case State.Disabled:
                tc = TweenColor.Begin(tweenTarget, duration, disabledColor);
                break;

                default:
                if (mIsActive)
                {
                    tc = TweenColor.Begin(tweenTarget, duration, toggleColor);
                }
                else
                {
                    tc = TweenColor.Begin(tweenTarget, duration, mDefaultColor);
                }
                break;
            }

            // An instant change jumps the tween to its end color and stops it, so no fade is seen.
            if (instant && tc != null)
            {
                tc.value = tc.to;
                tc.enabled = false;
            }
        }
    }
}
