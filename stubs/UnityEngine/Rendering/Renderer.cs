// Stand-in for UnityEngine.Renderer and MeshRenderer (Unity engine): plain holders of their values with
// Unity's material instancing rule (reading material gives the renderer its own copy); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private static readonly Dictionary<int, string> layerNames = new Dictionary<int, string> { { 0, "Default" } };

        [SerializeField] private Material[] materialSlots = new Material[0];
        private readonly HashSet<Material> instances = new HashSet<Material>();
        private MaterialPropertyBlock block;

        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public int sortingLayerID { get; set; }
        [field: SerializeField] public int sortingOrder { get; set; }

        public string sortingLayerName
        {
            get { string n; return layerNames.TryGetValue(sortingLayerID, out n) ? n : ""; }
            set
            {
                int id = value == "Default" ? 0 : Animator.StringToHash(value);
                layerNames[id] = value;
                sortingLayerID = id;
            }
        }

        public Material sharedMaterial
        {
            get { return materialSlots.Length > 0 ? materialSlots[0] : null; }
            set
            {
                if (materialSlots.Length == 0) materialSlots = new Material[1];
                materialSlots[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])materialSlots.Clone(); }
            set { materialSlots = (Material[])value.Clone(); }
        }

        public Material material
        {
            get { return materialSlots.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < materialSlots.Length; i++) Own(i);
                return sharedMaterials;
            }
            set { sharedMaterials = value; }
        }

        private Material Own(int slot)
        {
            Material m = materialSlots[slot];
            if (m == null || instances.Contains(m)) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            instances.Add(copy);
            materialSlots[slot] = copy;
            return copy;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = new MaterialPropertyBlock();
            if (properties != null) block.CopyFrom(properties);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            if (block != null) dest.CopyFrom(block);
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
