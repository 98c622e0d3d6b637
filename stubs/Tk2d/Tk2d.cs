// Stand-in for 2D Toolkit's tk2dSprite, tk2dSpriteAnimator and tk2dSpriteCollectionData: they keep
// their state (colour, playing clip); nothing is drawn.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    string mClip;

    public void Play(string name)
    {
        mClip = name;
    }

    public bool IsPlaying(string name)
    {
        return mClip != null && mClip == name;
    }
}
