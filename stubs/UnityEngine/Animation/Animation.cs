// Stand-in for UnityEngine.Animation, the legacy component (Unity engine): clips added by name; Play
// records the playing clip, which plays for its length in game time (playing it again while it plays
// does not rewind it); nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        private string playing;
        private float startTime;

        public void AddClip(AnimationClip clip, string newName)
        {
            clips[newName] = clip;
        }

        public bool Play(string animation)
        {
            if (!clips.ContainsKey(animation)) return false;
            if (IsPlaying(animation)) return true;
            playing = animation;
            startTime = Time.time;
            return true;
        }

        public void Stop()
        {
            playing = null;
        }

        public bool IsPlaying(string name)
        {
            return isPlaying && playing == name;
        }

        public bool isPlaying
        {
            get { return playing != null && Time.time - startTime < clips[playing].length; }
        }
    }
}
