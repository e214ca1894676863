// Stand-in for Spine.Animation, AnimationStateData, AnimationState and TrackEntry (Spine runtime): tracks hold the current entry, time advances on Update and Complete fires at the end of the animation's duration; animations have no timelines, so nothing is posed.
using System;
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }
        public float Duration { get; set; }
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData)
        {
            SkeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get; }
    }

    public class TrackEntry
    {
        internal bool completed;

        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
        }

        public Animation Animation { get; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        public event TrackEntryDelegate Complete;

        internal void OnComplete()
        {
            Complete?.Invoke(this);
        }
    }

    public class AnimationState
    {
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            Data = data;
        }

        public AnimationStateData Data { get; }
        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate End;
        public event TrackEntryDelegate Complete;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = Data.SkeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return SetAnimation(trackIndex, animation, loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            ClearTrack(trackIndex);
            TrackEntry entry = new TrackEntry(animation, loop);
            tracks[trackIndex] = entry;
            Start?.Invoke(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTrack(int trackIndex)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry old = tracks[trackIndex];
            tracks[trackIndex] = null;
            if (old != null) End?.Invoke(old);
        }

        /// <summary>Advances every track; Complete fires when an entry reaches its duration (each loop for looping ones).</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                float old = entry.TrackTime, duration = entry.Animation.Duration;
                entry.TrackTime += delta;
                bool complete = entry.Loop
                    ? duration > 0f && Math.Floor(old / duration) < Math.Floor(entry.TrackTime / duration)
                    : !entry.completed && entry.TrackTime >= duration;
                if (!complete) continue;
                entry.completed = true;
                entry.OnComplete();
                Complete?.Invoke(entry);
            }
        }
    }
}
