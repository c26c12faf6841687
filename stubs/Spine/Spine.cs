// Stand-in for the Spine runtime (Spine.AnimationState, Spine.TrackEntry) and Spine.Unity's
// SkeletonGraphic (a UI graphic): the animation each track plays is recorded; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.UI;

namespace Spine
{
    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        // Replaces what the track plays and returns the new entry.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var e = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
            m_Tracks[trackIndex] = e;
            return e;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : Graphic
    {
        readonly AnimationState m_State = new AnimationState();
        public AnimationState AnimationState { get { return m_State; } }
    }
}
