// Stand-in for Unity's Graphics, RenderSettings, ScreenCapture and Cursor: nothing is drawn here; settings are
// dropped (the fog flag is kept), and a screenshot is a blank PNG of the screen's size (times superSize), written as
// on a device: a relative file name goes under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;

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
        /// <summary>The file names of the screenshots asked for.</summary>
        public static readonly List<string> Captured = new List<string>();

        public static void CaptureScreenshot(string filename, int superSize)
        {
            Captured.Add(filename);
            string file = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            int size = System.Math.Max(1, superSize);
            File.WriteAllBytes(file, new Texture2D(Screen.width * size, Screen.height * size, TextureFormat.RGB24, false).EncodeToPNG());
        }
    }

    public static class Cursor
    {
        public static bool visible { set { } }
    }
}
