// Stand-in for Spine.Bone (Spine runtime): a named bone with a local position and scale under its parent; its world values follow on Update.
namespace Spine
{
    public class Bone
    {
        public Bone(string name, Bone parent)
        {
            Name = name;
            Parent = parent;
        }

        public string Name { get; }
        public Bone Parent { get; }
        public float X { get; set; }
        public float Y { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float WorldX { get; private set; }
        public float WorldY { get; private set; }
        public float WorldScaleX { get; private set; } = 1f;
        public float WorldScaleY { get; private set; } = 1f;

        /// <summary>Computes the world values from the parent's (no rotation is kept).</summary>
        public void Update()
        {
            UpdateWorldTransform();
        }

        public void UpdateWorldTransform()
        {
            WorldX = Parent == null ? X : Parent.WorldX + Parent.WorldScaleX * X;
            WorldY = Parent == null ? Y : Parent.WorldY + Parent.WorldScaleY * Y;
            WorldScaleX = Parent == null ? ScaleX : Parent.WorldScaleX * ScaleX;
            WorldScaleY = Parent == null ? ScaleY : Parent.WorldScaleY * ScaleY;
        }
    }
}
