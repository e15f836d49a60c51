using System;
using System.Diagnostics;
using System.IO;
using Host;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    internal static class Session
    {
        public static string NewDataFolder()
        {
            return Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
        }

        // A run of the game as a person starts it: the host in its own process (the game keeps per-process
        // state, as it does on a device), the commands on standard input, a data folder. Returns what it printed.
        public static string RunHost(string dataFolder, string commands)
        {
            string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            var info = new ProcessStartInfo("dotnet", $"exec \"{Path.Combine(dir, "Host.dll")}\" --data \"{dataFolder}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                WorkingDirectory = dir,
            };
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(commands);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        public static string SaveFile(string dataFolder) { return File.ReadAllText(Path.Combine(dataFolder, "gs.json")); }

        // A player past the tutorial, with the given changes to the saved progress.
        public static string ReturningPlayer(Action<JsonData> change = null)
        {
            string data = NewDataFolder();
            RunHost(data, "wait 15\n");
            JsonData saved = JsonMapper.ToObject(SaveFile(data));
            saved["m_IsFirstTime"] = false;
            change?.Invoke(saved);
            File.WriteAllText(Path.Combine(data, "gs.json"), saved.ToJson());
            return data;
        }

        // A node of a test graph at a world position, as LevelGenerator makes one.
        public static WELVEREX_NodeObject Node(int id, float x, float y, float z)
        {
            var go = new GameObject("test node " + id);
            go.transform.position = new Vector3(x, y, z);
            go.AddComponent<BoxCollider>();
            go.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/Moveable");
            WELVEREX_NodeObject node = go.AddComponent<WELVEREX_NodeObject>();
            node.Id = id;
            return node;
        }

        private static bool s_Started;

        // The one run of the game inside this process, past AppInit's start, for the rules the jobs rest on.
        public static void StartInProcess()
        {
            if (s_Started) return;
            s_Started = true;
            EngineLoop.DataFolder = NewDataFolder();
            Scenes.Boot();
            new Commands().Run("wait 15");
        }
    }
}
