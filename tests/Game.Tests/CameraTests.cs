/*
 * Checks the game's camera in two ways. Most tests run the host program with a script of inputs
 * and read its text reports. Shows splits that output into one report per "scene: " header, and
 * Cam and ScreenX pull numbers out of the reports with regular expressions, so these tests depend
 * on the exact wording of the report lines. The last two tests build a controller and its limits
 * directly, after Session.StartInProcess, and call them. They destroy what they built and step the
 * engine loop once in a finally block, so this cleanup also runs when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Host;
using Jalvifen.CameraManagment;
using Jalvifen.Framework;
using UnityEngine;
using Xunit;
using CameraTest = beyond.Tests.CameraTest;

namespace Game.Tests
{
    public class CameraTests
    {
        /// <summary>
        /// This is the opening script for most host tests: wait, open Level_1_1, then wait again
        /// before any input. The walk test uses its own opening instead.
        /// </summary>
        private const string OnLevel = "wait 15\nlevel Level_1_1\nwait 3\n";

        // Each show of the host's output.
        private static string[] Shows(string output) { return output.Split("scene: ").Skip(1).ToArray(); }

        // The camera line of a show: position (x z) and orthographic size.
        private static (float x, float z, float size, string line) Cam(string show)
        {
            // The pattern keeps the first and third numbers after "at" and skips the middle one,
            // then takes the size. The match runs on to the end of the line, so the "in limits" or
            // "off limits" tag can be checked. For example, "camera: at 1.5 10 -2 size 9.5 in
            // limits" gives (1.5, -2, 9.5).
            Match m = Regex.Match(show, @"camera: at (\S+) \S+ (\S+) size (\S+)[^\n]*");
            // Parsing uses the invariant culture so that a decimal point reads the same on any
            // machine. If the camera line is missing, the group is empty and float.Parse throws,
            // so the test fails with an exception rather than an assertion.
            Func<int, float> f = i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
            return (f(1), f(2), f(3), m.Value);
        }

        /// <summary>
        /// The pattern starts at the first occurrence of what, and the greedy [^\n]* makes it take
        /// the last " at N " on that same line. If nothing matches, int.Parse of the empty group
        /// throws.
        /// </summary>
        private static int ScreenX(string show, string what) { return int.Parse(Regex.Match(show, what + @"[^\n]* at (\d+) ").Groups[1].Value); }

        // ---- Jobs, through the host ----

        [Fact]
        public void DragPansTheCameraAndItSpringsBackIntoItsLimits()
        {
            // The script gives four reports: before the drag, right after it, three waits later,
            // and one more wait after that.
            string[] shows = Shows(Session.RunHost(Session.NewDataFolder(), OnLevel + "show\ndrag 300 960 700 0\nshow\nwait 3\nshow\nwait 1\nshow\n"));
            var (start, dragged, settled, later) = (Cam(shows[0]), Cam(shows[1]), Cam(shows[2]), Cam(shows[3]));
            Assert.Contains("in limits", start.line);
            Assert.Contains("off limits", dragged.line);          // pulled past the safe area, held back by the soft limit
            Assert.Contains("in limits", settled.line);           // sprung back
            Assert.NotEqual(start.x, settled.x);                   // but still panned
            Assert.Equal(settled.line, later.line);                // and idle
            Assert.True(ScreenX(shows[2], "player:") > ScreenX(shows[0], "player:"));   // the level followed the finger
        }

        [Fact]
        public void PinchAndWheelZoomWithinTheZoomLimits()
        {
            // Each hold line gives a report while AttributeInfoButton is held, so the script gives
            // six reports in all. Only the first two, taken during the holds, carry the info
            // items' scale.
            string[] shows = Shows(Session.RunHost(Session.NewDataFolder(),
                OnLevel + "hold AttributeInfoButton 1 show\nwheel 1\nhold AttributeInfoButton 1 show\nwheel 10\nshow\npinch 540 960 0.3\nshow\nwheel -10\nshow\npinch 540 960 3\nshow\n"));
            // The sizes trace the zoom. A wheel of 1 takes 9.5 to 9, a wheel of 10 stops at 8, and
            // a pinch of 0.3 stops at 12. A wheel of -10 stays at 12, and a pinch of 3 returns to
            // 8, so 8 and 12 are the bounds this test expects.
            Assert.Equal(new[] { 9.5f, 9f, 8f, 12f, 12f, 8f }, shows.Select(s => Cam(s).size));
            // The scale is read from the "info exit" line, which appears only while the info
            // button is held.
            Func<string, float> scale = s => float.Parse(Regex.Match(s, @"info exit: \d+ \d+ scale (\S+)").Groups[1].Value, CultureInfo.InvariantCulture);
            Assert.True(scale(shows[1]) > scale(shows[0]));   // the info items grow with the zoom in
        }

        [Fact]
        public void TheCameraFollowsThePlayerAfterAWalk()
        {
            // This opening zooms out and drags the view, so that node 3 ends up off to the right
            // on screen.
            const string before = "wait 15\nlevel Level_1_3\nwait 3\npinch 540 960 3\ndrag 300 960 700 0\nwait 3\nshow\n";
            string first = Shows(Session.RunHost(Session.NewDataFolder(), before))[0];
            string node3 = Regex.Match(first, @"node 3: (\d+ \d+)").Groups[1].Value;
            // The follow band is the middle of a 1080-pixel-wide screen: 1080 × 0.175 = 189 to
            // 1080 × 0.825 = 891. A node past 891 forces the camera to move.
            Assert.True(int.Parse(node3.Split(' ')[0]) > 1080 * 0.825f);   // the walk's end is outside the follow band

            // This is a second, separate host run with a new data folder. It repeats the same
            // opening and then taps node 3 at the screen position read from the first run, so
            // shows[0] is the report after that opening.
            string[] shows = Shows(Session.RunHost(Session.NewDataFolder(), before + $"tap {node3}\nwait 4\nshow\n"));
            Assert.Contains("player: node 3 ", shows[1]);
            // The +1 on the upper bound leaves room for the 891.0 limit against a whole-pixel
            // screen x.
            Assert.InRange(ScreenX(shows[1], "player:"), 1080 * 0.175f, 1080 * 0.825f + 1);
            Assert.NotEqual(Cam(shows[0]).x, Cam(shows[1]).x);
        }

        [Fact]
        public void ATapBetweenTwoNodesOpensTheEnlargeViewWhoseClickWalksThere()
        {
            // Level_1_1: 647 906 is halfway between node 2 (611 924) and node 3 (683 889).
            string[] shows = Shows(Session.RunHost(Session.NewDataFolder(), OnLevel + "tap 647 906\nwait 2\nshow\nclick EnlargeImage\nwait 3\nshow\n"));
            // Just after the tap the enlarge view is open and the player has not moved yet. Only
            // the click on EnlargeImage starts the walk to node 3.
            Assert.Contains("enlarge view: open", shows[0]);
            Assert.Contains("player: node 1 ", shows[0]);
            Assert.DoesNotContain("enlarge view", shows[1]);
            Assert.Contains("player: node 3 ", shows[1]);
        }

        [Fact]
        public void TheOKeyTurnsTheDeviceAndTheAdaptersFollow()
        {
            // Each "key O" is followed by one wait and then a report, which gives four reports
            // covering three turns.
            string[] shows = Shows(Session.RunHost(Session.NewDataFolder(), OnLevel + "show\nkey O\nwait 1\nshow\nkey O\nwait 1\nshow\nkey O\nwait 1\nshow\n"));
            // The button keeps a 100-pixel inset from a corner. For example, its x of 980 is 1080
            // − 100 in LandscapeLeft. The roll pattern takes the first "roll " anywhere in the
            // report.
            string[] expected = { "Portrait roll 0 button 100 100", "LandscapeLeft roll 90 button 980 100", "LandscapeRight roll 270 button 100 1820", "Portrait roll 0 button 100 100" };
            Assert.Equal(expected, shows.Select(s => Regex.Match(s, @"orientation: (\S+)").Groups[1].Value + " roll " + Regex.Match(s, @"roll (\S+)").Groups[1].Value
                + " button " + Regex.Match(s, @"info button: at (\d+ \d+)").Groups[1].Value));
        }

        [Fact]
        public void HoldingTheInfoButtonShowsTheItemsAtTheirScreenPositions()
        {
            // The first report is taken during a half-second hold and the second after the hold
            // has ended.
            string[] shows = Shows(Session.RunHost(Session.NewDataFolder(), OnLevel + "hold AttributeInfoButton 0.5 show\nshow\n"));
            Match exit = Regex.Match(shows[0], @"info exit: (\d+) (\d+)");
            Match node = Regex.Match(shows[0], @"node \d+: (\d+) (\d+) exit");
            Assert.True(exit.Success);
            // The exit item must lie within 40 pixels across and 60 pixels down of the first node
            // line that ends in "exit". If no such node line exists, int.Parse of an empty group
            // throws.
            Assert.InRange(int.Parse(exit.Groups[1].Value) - int.Parse(node.Groups[1].Value), -40, 40);
            Assert.InRange(int.Parse(exit.Groups[2].Value) - int.Parse(node.Groups[2].Value), -60, 60);
            Assert.DoesNotContain("info exit", shows[1]);          // released: hidden
        }

        // ---- Rules the jobs rest on ----

        private static CameraController NewController(out Camera camera, out CameraLimits limits)
        {
            Session.StartInProcess();
            // The camera and the limits get the same rotation, 30° pitch and 225° yaw, so the
            // camera's right axis runs along the limits' width.
            camera = new GameObject("Test Camera") { transform = { rotation = Quaternion.Euler(30f, 225f, 0f) } }.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5f;
            limits = new GameObject("Test Limits") { transform = { rotation = Quaternion.Euler(30f, 225f, 0f) } }.AddComponent<CameraLimits>();
            // Scenes.Set writes the named non-public fields. Here the limits are 10 wide and 20
            // high, with soft margins of 2.
            Scenes.Set(limits, "m_Width", 10f);
            Scenes.Set(limits, "m_Height", 20f);
            Scenes.Set(limits, "m_SoftLimitWidthMargin", 2f);
            Scenes.Set(limits, "m_SoftLimitHeightMargin", 2f);
            // The controller sits on the camera's own object and is pointed at that camera through
            // m_PlayerCamera.
            CameraController controller = camera.gameObject.AddComponent<CameraController>();
            Scenes.Set(controller, "m_PlayerCamera", camera);
            return controller;
        }

        [Fact]
        public void TheLimitsHoldThePan()
        {
            CameraController controller = NewController(out Camera camera, out CameraLimits limits);
            try
            {
                // An orthographic view's half width is its size times the aspect ratio. With a
                // size of 5 and an aspect of 0.5, for example, that is 2.5.
                float half = 5f * camera.aspect;                                            // the view's half width
                Assert.True(limits.IsInSafeAreaHorizontal(controller, camera.transform.position));
                // This moves the camera 10 units along its own right axis, which is also the
                // limits' width axis.
                camera.transform.position = camera.transform.right * 10f;
                Assert.False(limits.IsInSafeAreaHorizontal(controller, camera.transform.position));
                // The view's right edge is at 10 + half, while the safe edge is at 5, half the
                // width of 10. With half = 2.5 the expected x delta is −7.5, compared to 2 decimal
                // places.
                Assert.Equal(5f - (10f + half), limits.GetNearestSafeAreaDelta(controller).x, 2);   // back to the safe edge
                Assert.Equal(1f, limits.GetNormalizedInertiaRight(controller));             // past the soft limit: all held back
                camera.transform.position = camera.transform.right * (5f - half);           // at the safe edge, soft limit 1 further
                Assert.Equal(0.5f, limits.GetNormalizedInertiaRight(controller), 3);
                camera.transform.position = camera.transform.right * (3f - half);           // well inside: free
                Assert.Equal(0f, limits.GetNormalizedInertiaRight(controller), 3);
            }
            finally
            {
                UnityEngine.Object.Destroy(camera.gameObject);
                UnityEngine.Object.Destroy(limits.gameObject);
                EngineLoop.Step();
            }
        }

        [Fact]
        public void TheTestControllerResetsIntoItsLimitsPansWithoutSoftLimitsAndIdlesAfterALock()
        {
            Session.StartInProcess();
            // The limits are centred at x = 50, and the CameraTest variants are used here instead
            // of the game's own classes.
            var limits = new GameObject("Test Limits") { transform = { localPosition = new Vector3(50f, 0f, 0f) } }.AddComponent<CameraTest.CameraLimits>();
            Scenes.Set(limits, "m_Width", 20f);                                     // hard x 40..60, soft 42..58, inner 43..57
            Scenes.Set(limits, "m_Height", 40f);
            Scenes.Set(limits, "m_Padding", 4f);
            Scenes.Set(limits, "m_InnerPadding", 2f);
            // The camera starts at x = 0, outside the hard range of 40 to 60, which forces the
            // reset checked below.
            Camera camera = new GameObject("Test Camera") { transform = { localPosition = new Vector3(0f, 0f, -100f) } }.AddComponent<Camera>();
            camera.orthographic = true;
            CameraTest.CameraController controller = camera.gameObject.AddComponent<CameraTest.CameraController>();
            Scenes.Set(controller, "m_PlayerCamera", camera);
            Scenes.Set(controller, "m_ZoomSpeed", 1f);
            Scenes.Set(controller, "m_PinchFactor", 1f);
            // This calls a non-public instance method by name through reflection. A renamed method
            // makes GetMethod return null and the call throw a NullReferenceException. An
            // exception thrown inside the method arrives wrapped in a TargetInvocationException.
            Action<string, object[]> call = (m, a) => typeof(CameraTest.CameraController).GetMethod(m, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, a);
            try
            {
                // A single step is enough for the reset: x moves to the limits' centre of 50 and
                // the size becomes 6.
                EngineLoop.Step();                                                   // the start view is off the hard limits: reset
                Assert.Equal((50f, 6f), (camera.transform.localPosition.x, camera.orthographicSize));
                call("OnPinchBegin", new object[0]);
                call("OnPinch", new object[] { Vector2.zero, Vector2.zero, 20f });   // spans both soft edges: lock
                call("OnPinchEnd", new object[0]);
                // Two steps pass after the pinch ends, before the drag begins.
                EngineLoop.Step();
                EngineLoop.Step();
                call("OnDragBegin", new object[] { Vector2.zero });
                call("Panning", new object[] { Vector3.right });                   // soft limits off
                call("OnMouseWheel", new object[] { -10f });                        // would reach a size of -4
                call("OnDragEnd", new object[] { Vector2.zero });
                EngineLoop.Step();
                // The controller is back in the Idle state. The x of 49 is one unit away from the
                // reset value of 50, which comes from the single Panning call. The size is still
                // 6, so the wheel of −10 left it unchanged.
                Assert.Equal(("Idle", 49f, 6f), (controller.__STATE__, camera.transform.localPosition.x, camera.orthographicSize));
            }
            finally
            {
                // Destroy is called in finally so the test objects are removed even when an
                // assertion fails. The step after it gives the engine loop a frame.
                UnityEngine.Object.Destroy(camera.gameObject);
                UnityEngine.Object.Destroy(limits.gameObject);
                EngineLoop.Step();
            }
        }
    }
}
