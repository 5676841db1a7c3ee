// A plain stand-in for the Unity engine: scenes in build order and their loading.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Keeps only the active scene and loads synchronously: LoadScene destroys the roots that are
    /// not kept and raises sceneLoaded before it returns, whereas Unity completes the load in a
    /// later frame.
    /// </summary>
    public struct Scene
    {
        internal int handle;

        public string name { get; internal set; }
        public int buildIndex { get; internal set; }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object other) => other is Scene s && s == this;
        public override int GetHashCode() => handle;
    }

    public enum LoadSceneMode
    {
        Single, Additive
    }

    public static class SceneManager
    {
        static string[] build;
        static Scene active;

        static SceneManager() => Reset();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static string[] Build => build ??= Settings.Lines("EditorBuildSettings.asset").Select(l => l.Trim())
            .Where(l => l.StartsWith("path:")).Select(l => Path.GetFileNameWithoutExtension(l.Substring(5).Trim())).ToArray();

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Unlike Unity, other loaded scenes are never found.
        /// </summary>
        public static Scene GetSceneByName(string name) => active.name == name ? active : default;

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(Build, sceneName), sceneName);

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, sceneBuildIndex.ToString());

        static void LoadScene(int index, string asked)
        {
            if (index < 0 || index >= Build.Length)
            {
                Console.Error.WriteLine($"Scene '{asked}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in Host.objects.Where(g => g.transform.parent == null && !g.keep).ToList())
                Object.DestroyNow(go);
            active = new Scene { name = Build[index], buildIndex = index, handle = active.handle + 1 };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene { name = "", buildIndex = -1, handle = active.handle + 1 };
            sceneLoaded = null;
        }
    }
}
