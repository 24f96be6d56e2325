// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): a scene is built by the code the host
// registers under its name, as the editor's scene file would build it.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        private static string s_pending;
        private static Scene s_active;

        public static void Register(string sceneName, Action build) => s_builders[sceneName] = build;

        /// <summary>Takes effect before the next frame.</summary>
        public static void LoadScene(string sceneName) => s_pending = sceneName;

        public static Scene GetActiveScene() => s_active;

        internal static void LoadPending()
        {
            if (s_pending == null)
                return;
            PlayerLoop.Unload();
            s_active = new Scene { name = s_pending };
            s_pending = null;
            PlayerLoop.Building = true;
            s_builders[s_active.name]();
            PlayerLoop.Building = false;
            PlayerLoop.Refresh();
        }
    }
}
