// Stand-in for Unity's UnityEngine.SceneManagement: LoadSceneAsync destroys what is not
// DontDestroyOnLoad and build the scene that the host registered under that name (EngineLoop.RegisterScene).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        internal static string s_ActiveScene = "";

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseLoaded(string name) { sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single); }

        /// <summary>
        /// This counts the scenes the host registered builders for, whereas Unity counts the scenes
        /// listed in the build settings.
        /// </summary>
        public static int sceneCountInBuildSettings { get { return s_Builders.Count; } }

        public static Scene GetActiveScene() { return new Scene(s_ActiveScene); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            EngineLoop.QueueSceneLoad(sceneName, op);
            return op;
        }
    }
}
