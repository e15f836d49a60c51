// Stand-in for Unity's Renderer and the renderers the game names (MeshRenderer, SkinnedMeshRenderer, SpriteRenderer,
// LineRenderer, ParticleSystemRenderer): nothing is drawn; materials and colour are kept as set so results can be read.

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material m_SharedMaterial;

        // The copy that reading .material made for this renderer (as Unity, the first read clones the shared material).
        private Material m_OwnMaterial;

        public bool enabled { set { } }

        public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; } }

        public Material material
        {
            get
            {
                if (m_SharedMaterial == null) return null;
                if (!ReferenceEquals(m_OwnMaterial, m_SharedMaterial))
                {
                    m_OwnMaterial = new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" };
                    m_SharedMaterial = m_OwnMaterial;
                }
                return m_OwnMaterial;
            }
            set { m_SharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[2];

        public bool useWorldSpace { set { } }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }
    }
}
