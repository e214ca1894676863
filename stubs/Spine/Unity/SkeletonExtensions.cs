// Stand-in for Spine.Unity.SkeletonExtensions (Spine-Unity): the Bone helpers the game calls, between Unity vectors and bone space.
using UnityEngine;

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        public static void SetPosition(this Bone bone, Vector2 position)
        {
            bone.X = position.x;
            bone.Y = position.y;
        }

        /// <summary>The given skeleton-space point in the bone's own space.</summary>
        public static Vector2 WorldToLocal(this Bone bone, Vector2 worldPosition)
        {
            return new Vector2((worldPosition.x - bone.WorldX) / bone.WorldScaleX, (worldPosition.y - bone.WorldY) / bone.WorldScaleY);
        }
    }
}
