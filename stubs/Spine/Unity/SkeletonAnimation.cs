// Stand-in for Spine.Unity.SkeletonAnimation (Spine-Unity): a SkeletonRenderer with an AnimationState built from its data asset, advanced each frame.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized] public AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            state = valid ? new AnimationState(skeletonDataAsset.GetAnimationStateData()) : null;
        }

        protected virtual void Update()
        {
            if (state != null) state.Update(Time.deltaTime);
        }
    }
}
