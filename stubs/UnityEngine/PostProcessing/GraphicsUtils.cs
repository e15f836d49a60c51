// Stand-in for GraphicsUtils of Unity's post-processing stack (UnityEngine.PostProcessing), for what
// MaterialFactory calls: Destroy destroys the object as Object.Destroy does.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) { Object.Destroy(obj); }
    }
}
