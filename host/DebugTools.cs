// Unity's part of the debug and editor tools that live with the Engine in the boot scene, as the scene file would
// hold them: the debug canvas (DebugCanvasManager: F1 shows it, its buttons toggle the FPS display, the orientation
// display, 30/60 fps, edge detection, screen overlay and antialiasing), the FPS and orientation displays, the
// ShowDebugCanvasButton, the god-mode UnlockAllLevelsButton, AutoTapTool by the InputManager, the ScreenshotTool
// (F12) and the node mesh's tools (MeshGenerator builds the cube mesh "Meshes/Node" that the levels use;
// InspectMeshData and UVUpdate work on the same mesh from their context menus).
using beyond.Inputs;
using Jalvifen.Debugging;
using Jalvifen.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class DebugTools
    {
        public static void Build(GameObject engine)
        {
            var overlay = BootExtras.UI("DebugOverlay", engine.transform);
            overlay.AddComponent<Canvas>();
            FPSDisplay fps = Display<FPSDisplay>("FPSDisplay", overlay.transform);
            DeviceOrientationDisplay orientation = Display<DeviceOrientationDisplay>("DeviceOrientationDisplay", overlay.transform);
            GameObject show = BootExtras.UI("ShowDebugCanvasButton", overlay.transform);
            show.transform.position = new Vector3(Screen.width - 50f, Screen.height - 50f, 0f);
            show.AddComponent<Image>();
            show.AddComponent<ShowDebugCanvasButton>();

            var canvas = BootExtras.UI("DebugCanvas", engine.transform);
            canvas.AddComponent<Canvas>();
            DebugCanvasManager manager = canvas.AddComponent<DebugCanvasManager>();
            var screenSize = BootExtras.UI("ScreenSize", canvas.transform);
            Scenes.Set(manager, "text", screenSize.AddComponent<Text>());
            Scenes.Set(manager, "defaultColor", Color.white);
            Scenes.Set(manager, "enabledColor", Color.green);
            foreach (string field in new[] { "exitButton", "frameRateButton", "m_OrientatonButton", "edgeDetectionButton",
                "screenOverlayButton", "antiAliasingButton", "m_FrameRate30Button", "m_FrameRate60Button" })
            {
                Button button = BootExtras.Button("Debug_" + field.Replace("m_", ""), canvas.transform);
                Scenes.Set(manager, field, button);
            }
            Scenes.Set(manager, "fpsDisplay", fps);
            Scenes.Set(manager, "m_OrientationDisplay", orientation);
            BootExtras.Button("UnlockAllLevelsButton", canvas.transform).gameObject.AddComponent<UnlockAllLevelsButton>();

            Scenes.Set(Scenes.Child("AutoTapTool", engine.transform).AddComponent<AutoTapTool>(), "inputManager", engine.GetComponentInChildren<InputManager>());
            ScreenshotTool screenshot = Scenes.Child("ScreenshotTool", engine.transform).AddComponent<ScreenshotTool>();
            Scenes.Set(screenshot, "m_KeyCode", KeyCode.F12);

            GameObject tools = Scenes.Child("NodeMeshTools", engine.transform);
            Mesh nodeMesh = Resources.Load<Mesh>("Meshes/Node");
            MeshGenerator generator = tools.AddComponent<MeshGenerator>();
            generator.mesh = nodeMesh;
            generator.uvIndex = new[] { 0, 0, 0, 0, 1 };
            generator.update = true;
            tools.AddComponent<InspectMeshData>().mesh = nodeMesh;
            tools.AddComponent<UVUpdate>().mesh = nodeMesh;
        }

        // A display starts hidden: its debug button shows it.
        private static T Display<T>(string name, Transform parent) where T : MonoBehaviour
        {
            GameObject go = BootExtras.UI(name, parent);
            T display = go.AddComponent<T>();
            Scenes.Set(display, "m_Text", go.AddComponent<Text>());
            go.SetActive(false);
            return display;
        }
    }
}
