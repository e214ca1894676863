// Stand-in for Spine.Skeleton and Spine.SkeletonData (Spine runtime): bones by name and the animations; no slots, skins or rendering.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        /// <summary>Makes a bone per name of the data; the first is the root and the others hang from it.</summary>
        public Skeleton(SkeletonData data)
        {
            foreach (string name in data.BoneNames) Bones.Add(new Bone(name, RootBone));
        }

        /// <summary>Parents come before their children; a host may add bones.</summary>
        public List<Bone> Bones { get; } = new List<Bone>();
        public Bone RootBone => Bones.Count > 0 ? Bones[0] : null;

        public Bone FindBone(string boneName)
        {
            return Bones.Find(b => b.Name == boneName);
        }

        public void UpdateWorldTransform()
        {
            foreach (Bone bone in Bones) bone.UpdateWorldTransform();
        }
    }

    public class SkeletonData
    {
        internal SkeletonData(List<string> boneNames, List<Animation> animations)
        {
            BoneNames = boneNames;
            Animations = animations;
        }

        public List<string> BoneNames { get; }
        public List<Animation> Animations { get; }

        public Animation FindAnimation(string animationName)
        {
            return Animations.Find(a => a.Name == animationName);
        }
    }
}
