// Stand-in for Spine.Unity.SkeletonRenderer (Spine-Unity): builds the Skeleton from its SkeletonDataAsset on Awake or Initialize; no mesh is made.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public bool valid;

        public virtual void Awake()
        {
            Initialize(false);
        }

        /// <summary>Makes a new Skeleton unless one is there and overwrite is false; stays invalid without a data asset.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = false;
            skeleton = null;
            if (skeletonDataAsset == null) return;
            skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
            skeleton.UpdateWorldTransform();
            valid = true;
        }
    }
}
