// Stand-in for Spine.Unity.SkeletonDataAsset (Spine-Unity): the host sets the bone names (the first is the root) and the animations; no skeleton file is read.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public List<string> boneNames = new List<string>();
        public List<Animation> animations = new List<Animation>();
        private SkeletonData skeletonData;
        private AnimationStateData stateData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return skeletonData ?? (skeletonData = new SkeletonData(boneNames, animations));
        }

        public AnimationStateData GetAnimationStateData()
        {
            return stateData ?? (stateData = new AnimationStateData(GetSkeletonData(false)));
        }
    }
}
