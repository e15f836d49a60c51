// Stand-in for Unity's Texture, Texture2D, RenderTexture, TextureFormat and Sprite: no pixels exist here; textures
// keep their size, and screen reads leave them blank.
namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        protected Texture() { }

        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        private Texture2D() { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        // There is no screen to read from: the texture stays blank.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        public void Apply() { }
    }

    public sealed class RenderTexture : Texture
    {
        private RenderTexture() { }

        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture { width = width, height = height }; }

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Sprite : Object
    {
        private Sprite() { }
    }
}
