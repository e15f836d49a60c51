using System.Diagnostics;
using System.IO;
using Host;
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
