/*
 * Tests for the debug canvas, god mode read from a save, screenshot capture, the generated node
 * mesh and grid snapping of design nodes. Some tests send a newline-separated command script to a
 * separate host and check its printed output or data folder. Others start the game in-process and
 * step the engine loop directly.
 */
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void DebugWindowKeyAndButtonShowTheCanvasWhoseButtonsToggleTheDisplays()
        {
            string output = Session.RunHost(Session.NewDataFolder(), "wait 15\nshow\nkey F1\nclick Debug_frameRateButton\nclick Debug_OrientatonButton\nshow\n"
                + "click Debug_frameRateButton\nclick Debug_exitButton\nshow\n"
                + "click ShowDebugCanvasButton\nshow\nclick Debug_exitButton\nclick ShowDebugCanvasButton\nshow\n");
            // Text before the first "scene: " lands in element 0, so index 1 holds what the first
            // show printed, index 2 the second, and so on.
            string[] shows = output.Split("scene: ");

            Assert.DoesNotContain("text FPSDisplay", shows[1]);
            Assert.Contains("text ScreenSize: Screen Size : ", shows[2]);
            Assert.Matches(@"text FPSDisplay: \d+\.\d ms \(\d+ fps\)", shows[2]);
            Assert.Contains("text DeviceOrientationDisplay: Jalvifen:Portrait", shows[2]);
            Assert.DoesNotContain("text FPSDisplay", shows[3]);
            Assert.DoesNotContain("text ScreenSize", shows[3]);
            Assert.Contains("text DeviceOrientationDisplay", shows[3]);
            // Shows 4 and 5 check that ShowDebugCanvasButton reopens the canvas, including after
            // another exit.
            Assert.Contains("text ScreenSize", shows[4]);
            Assert.Contains("text ScreenSize", shows[5]);
        }

        [Fact]
        public void GodModeInTheSaveOpensEveryLevel()
        {
            // The lambda edits the saved JSON before the host starts.
            string data = Session.ReturningPlayer(saved => saved["m_GodModeEnabled"] = true);

            string menu = Session.RunHost(data, "wait 15\nclick Group2\nwait 1\nshow\n");

            Assert.Contains("menu: group Group2 Cubes: open", menu);
            Assert.Contains("Level_2_2: open", menu);
            // The save is read again after the run, so the unlock must also be written back to
            // disk.
            JsonData stats = JsonMapper.ToObject(Session.SaveFile(data))["m_levelStatsDictionary"];
            Assert.Equal(1, (int)stats["L_2_2"]["Status"]);   // unlocked
        }

        [Fact]
        public void ScreenshotKeyWritesAPngOfTheScreen()
        {
            string data = Session.NewDataFolder();

            Session.RunHost(data, "wait 15\nkey F12\nwait 1\n");

            Assert.Single(Directory.GetFiles(Path.Combine(data, "Screenshots"), "Tutorial_1080x1920_*.png"));
        }

        [Fact]
        public void AScreenshotWithoutFogPutsTheSceneFogBack()
        {
            Session.StartInProcess();
            // RenderSettings is static, so fog is set here and cleared at the end to keep it from
            // leaking into other in-process tests.
            RenderSettings.fog = true;

            new Host.Commands().Run("key F12");
            EngineLoop.Run(1f);

            Assert.True(RenderSettings.fog);
            RenderSettings.fog = false;
        }

        [Fact]
        public void MeshGeneratorBuildsTheNodeCubeThatLevelsUse()
        {
            Session.StartInProcess();
            Mesh nodeMesh = Object.FindObjectsOfType<WELVEREX_NodeObject>().First().GetComponent<MeshFilter>().mesh;

            Assert.Equal(20, nodeMesh.vertices.Length); // four sides and the top, four corners each
            // 30 indices make 10 triangles: two for each of the five faces.
            Assert.Equal(30, nodeMesh.triangles.Length);
            // Index 16 begins the fifth group of four vertices.
            Assert.Equal(new Vector3(-0.5f, 0f, -0.5f), nodeMesh.vertices[16]);
        }

        [Fact]
        public void DesignNodesSnapToTheGrid()
        {
            Session.StartInProcess();
            var node = new GameObject("Design node").AddComponent<SelveLor.NodeObject>();
            node.transform.position = new Vector3(1.3f, 0.3f, 2.6f);
            node.transform.rotation = Quaternion.Euler(0f, 100f, 0f);

            EngineLoop.Step();

            // x and z round to whole units (1.3 → 1, 2.6 → 3), y goes from 0.3 to 0.25, and a 100°
            // yaw becomes 90°.
            Assert.Equal(new Vector3(1f, 0.25f, 3f), node.transform.position);
            Assert.Equal(90f, node.transform.rotation.eulerAngles.y, 3);
            Object.Destroy(node.gameObject);
        }
    }
}
