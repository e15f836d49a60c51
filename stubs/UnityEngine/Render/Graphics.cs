// Stand-in for Unity's Graphics, RenderSettings, ScreenCapture and Cursor: nothing is drawn or captured here; settings
// keep their values, and each screenshot asked for is recorded so that results can be read.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }

        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public static class ScreenCapture
    {
        /// <summary>The file names of the screenshots asked for (none is written here).</summary>
        public static readonly List<string> Captured = new List<string>();

        public static void CaptureScreenshot(string filename, int superSize) { Captured.Add(filename); }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
