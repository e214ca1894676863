// Stand-in for UnityEngine.Material and MaterialPropertyBlock (Unity engine): shader properties kept by
// name (colors as Vector4, texture offset/scale as NAME_ST like Unity's shaders read them).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private int queue = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            queue = source.queue;
            foreach (var pair in source.values) values[pair.Key] = pair.Value;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) { return Props.Get(values, name, 0f); }
        public void SetColor(string name, Color value) { values[name] = (Vector4)value; }
        public Color GetColor(string name) { return Props.Get(values, name, Vector4.zero); }

        public void SetTextureOffset(string name, Vector2 value)
        {
            Vector4 st = Props.Get(values, name + "_ST", new Vector4(1f, 1f, 0f, 0f));
            values[name + "_ST"] = new Vector4(st.x, st.y, value.x, value.y);
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector4 st = Props.Get(values, name + "_ST", new Vector4(1f, 1f, 0f, 0f));
            return new Vector2(st.z, st.w);
        }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Clear() { values.Clear(); }
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetColor(string name, Color value) { values[name] = (Vector4)value; }
        public Color GetColor(string name) { return Props.Get(values, name, Vector4.zero); }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
        public Vector4 GetVector(string name) { return Props.Get(values, name, Vector4.zero); }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public Texture GetTexture(string name) { return Props.Get<Texture>(values, name, null); }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            foreach (var pair in other.values) values[pair.Key] = pair.Value;
        }
    }

    internal static class Props
    {
        internal static T Get<T>(Dictionary<string, object> values, string name, T fallback)
        {
            object v;
            return values.TryGetValue(name, out v) && v is T ? (T)v : fallback;
        }
    }
}
