// Stand-in for Unity's Material and Shader: nothing is drawn; a material keeps the colours and render queue set on
// it (by name or by Shader.PropertyToID), and `new Material(Material)` copies them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();

        private Shader() { }

        // No shader files exist here: every name is taken as a known shader, the same object for the same name.
        public static Shader Find(string name)
        {
            if (!s_Found.TryGetValue(name, out Shader shader) || shader == null)
            {
                shader = new Shader { name = name };
                s_Found[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            if (!s_PropertyIds.TryGetValue(name, out int id))
            {
                id = s_PropertyIds.Count + 1;
                s_PropertyIds[name] = id;
            }
            return id;
        }
    }

    public class Material : Object
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");

        private readonly Dictionary<int, Color> m_Colors = new Dictionary<int, Color>();
        private Shader m_Shader;

        private Material() { }

        public Material(Shader shader) { m_Shader = shader; }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            renderQueue = source.renderQueue;
            name = source.name;
            foreach (var pair in source.m_Colors) m_Colors[pair.Key] = pair.Value;
        }

        // The queue of an opaque shader ("Geometry").
        public int renderQueue { get; set; } = 2000;

        public Color color { get { return GetColor(ColorId); } set { SetColor(ColorId, value); } }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }

        public void SetColor(int nameID, Color value) { m_Colors[nameID] = value; }

        // The shaders are unknown here: a colour never set reads as white, the usual default of a colour property.
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }

        public Color GetColor(int nameID) { return m_Colors.TryGetValue(nameID, out Color c) ? c : Color.white; }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }

        public void SetFloat(int nameID, float value) { }

        public void SetTexture(int nameID, Texture value) { }
    }
}
