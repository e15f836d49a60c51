// The start: builds the boot scene, registers the other scenes, runs the frame loop and feeds the commands typed
// on standard input to the engine stand-in. Nothing of the game's logic lives here.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data") EngineLoop.DataFolder = args[i + 1];
            }
            Scenes.Boot();
            var commands = new Commands();
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.In.ReadLine()) != null)
            {
                try
                {
                    commands.Run(line);
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
                {
                    Console.WriteLine("? " + line.Trim() + ": " + e.Message);
                }
            }
            return 0;
        }
    }

    /// <summary>One command a line: wait, tap, swipe, drag, pinch, wheel, key, click, hold, level, show, quit.</summary>
    public sealed class Commands
    {
        private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        public void Run(string line)
        {
            string[] p = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0 || p[0].StartsWith("#")) return;
            switch (p[0])
            {
                case "wait": EngineLoop.Run(F(p[1])); break;
                case "show": Show.Print(Console.Out); break;
                case "quit": EngineLoop.QuitRequested = true; break;
                case "level":
                    // A registered scene that is not a level opens through the string form of GoToLevel.
                    if (p[1] == BootExtras.CreditsScene || p[1] == BootExtras.AudioTestScene) Prime31.MessageKit.MessageKit<string>.post(Jalvifen.MessageType.GoToLevel, p[1]);
                    else LevelScene.GoTo(p[1]);
                    EngineLoop.Step();
                    break;
                case "hint": Prime31.MessageKit.MessageKit.post(Jalvifen.MessageType.HintBegin); EngineLoop.Step(); break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true));
                    EngineLoop.Step();
                    break;
                case "wheel":
                    Input.SetWheel(F(p[1]));
                    EngineLoop.Step();
                    break;
                case "tap":
                    Pointer(new Vector2(F(p[1]), F(p[2])), Vector2.zero, 1);
                    break;
                case "swipe":
                    Pointer(new Vector2(F(p[1]), F(p[2])), new Vector2(F(p[3]), F(p[4])), 3);
                    break;
                case "drag":
                    Pointer(new Vector2(F(p[1]), F(p[2])), new Vector2(F(p[3]), F(p[4])), 30);
                    break;
                case "pinch": Pinch(new Vector2(F(p[1]), F(p[2])), F(p[3])); break;
                case "click": UnityEngine.EventSystems.EventSystem.Click(p[1]); EngineLoop.Step(); break;
                case "hold": UnityEngine.EventSystems.EventSystem.Hold(p[1], F(p[2]), p.Length > 3 && p[3] == "show" ? () => Show.Print(Console.Out) : (Action)null); break;
                default: Console.WriteLine("? unknown command: " + p[0]); break;
            }
        }

        // Press at a point, move by delta over the given frames, release: a touch and the left mouse button.
        private static void Pointer(Vector2 from, Vector2 delta, int frames)
        {
            Touch(from, Vector2.zero, TouchPhase.Began, true);
            Vector2 last = from;
            for (int i = 1; i <= frames; i++)
            {
                Vector2 at = from + delta * ((float)i / frames);
                Touch(at, at - last, delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved, true);
                last = at;
            }
            Touch(last, Vector2.zero, TouchPhase.Ended, false);
            Input.SetTouches();
            EngineLoop.Step();
        }

        private static void Touch(Vector2 at, Vector2 delta, TouchPhase phase, bool pressed)
        {
            Input.SetMouse(at, pressed);
            Input.SetTouches(new Touch { fingerId = 0, position = at, deltaPosition = delta, phase = phase });
            EngineLoop.Step();
        }

        // Two fingers about a centre move apart (factor > 1) or together over half a second.
        private static void Pinch(Vector2 centre, float factor)
        {
            const int frames = 30;
            float start = 200f, end = 200f * factor;
            Vector2 a0 = centre - new Vector2(start, 0f), b0 = centre + new Vector2(start, 0f);
            for (int i = 0; i <= frames + 1; i++)
            {
                float d = Mathf.Lerp(start, end, Mathf.Clamp01((float)i / frames));
                Vector2 a = centre - new Vector2(d, 0f), b = centre + new Vector2(d, 0f);
                TouchPhase phase = i == 0 ? TouchPhase.Began : i > frames ? TouchPhase.Ended : TouchPhase.Moved;
                Input.SetTouches(
                    new Touch { fingerId = 0, position = a, deltaPosition = a - a0, phase = phase },
                    new Touch { fingerId = 1, position = b, deltaPosition = b - b0, phase = phase });
                a0 = a;
                b0 = b;
                EngineLoop.Step();
            }
            Input.SetTouches();
            EngineLoop.Step();
        }
    }
}
