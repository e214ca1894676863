// Stand-in for UnityEngine.AnimationClip and RuntimeAnimatorController (Unity engine): a clip is as long
// as its curves (SetCurve), a controller lists its clips. The controller's public constructor is the
// host's way to make one (Unity builds them in the editor).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        private readonly List<AnimationCurve> curves = new List<AnimationCurve>();

        /// <summary>The time of the last key over all curves.</summary>
        public float length
        {
            get { return curves.Where(c => c.length > 0).Select(c => c.keys[c.length - 1].time).DefaultIfEmpty(0f).Max(); }
        }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.Add(curve);
        }
    }

    public class RuntimeAnimatorController : Object
    {
        private readonly AnimationClip[] clips;

        public RuntimeAnimatorController(params AnimationClip[] clips)
        {
            this.clips = clips;
        }

        public AnimationClip[] animationClips
        {
            get { return (AnimationClip[])clips.Clone(); }
        }
    }
}
