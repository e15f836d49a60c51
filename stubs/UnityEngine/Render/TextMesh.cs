// Stand-in for Unity's TextMesh (3D text drawn by the MeshRenderer beside it): nothing is drawn; it keeps its colour.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }
}
