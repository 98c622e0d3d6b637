// Stand-in for the Spine runtime (Spine.AnimationState, Spine.Unity.SkeletonRenderer and the global
// SkeletonAnimation): tracks keep their animation and advance in game time; each animation lasts
// AnimationSeconds, and Complete is raised when it ends (for a looping one, at the end of each loop).
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string animationName;
        public bool loop;
        public float time;
        public float duration;
        internal int loopCount;
    }

    public class AnimationState
    {
        public const float AnimationSeconds = 2f;

        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event CompleteDelegate Complete;

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry e = new TrackEntry { animationName = animationName, loop = loop, duration = AnimationSeconds };
            tracks[trackIndex] = e;
            return e;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count) tracks[trackIndex] = null;
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry e = tracks[i];
                if (e == null) continue;
                e.time += delta;
                while ((e.loop || e.loopCount == 0) && e.time >= e.duration * (e.loopCount + 1))
                {
                    e.loopCount++;
                    if (Complete != null) Complete(this, i, e.loopCount);
                    if (tracks[i] != e) break;
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public string initialSkinName;

        /// Rebuilds the skeleton (with initialSkinName).
        public virtual void Reset() { }
    }
}

public class SkeletonAnimation : Spine.Unity.SkeletonRenderer
{
    public Spine.AnimationState state = new Spine.AnimationState();
    public bool loop;

    string mAnimationName;

    /// The animation played on track 0 (set loop first).
    public string AnimationName
    {
        get { return mAnimationName; }
        set
        {
            mAnimationName = value;
            if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
            else state.SetAnimation(0, value, loop);
        }
    }

    /// Rebuilds the skeleton and a fresh animation state, starting AnimationName again.
    public override void Reset()
    {
        base.Reset();
        state = new Spine.AnimationState();
        if (!string.IsNullOrEmpty(mAnimationName)) state.SetAnimation(0, mAnimationName, loop);
    }

    protected void Update()
    {
        state.Update(Time.deltaTime);
    }
}
