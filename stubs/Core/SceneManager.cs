// Stand-in for Unity's SceneManager, used to run the game's scripts off the engine: scenes are built by host code.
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
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> order = new List<string>();
        static string activeName = "";
        static string pending;
        internal static bool building;

        public static void LoadScene(string sceneName) { pending = sceneName; }

        /// <summary>
        /// Returns nothing here, where Unity returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) { pending = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = activeName }; }

        // Host: registers the code that builds a scene's objects, the stand-in for a scene file.
        public static void AddScene(string name, Action build)
        {
            builders[name] = build;
            if (!order.Contains(name)) order.Add(name);
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (GameObject go in GameObject.all.ToArray())
                if (!go.destroyed && go.transform.parent is null && !go.dontDestroyOnLoad) Object.DestroyNow(go);
            activeName = name;
            Time.sinceLevelD = 0;
            NavMesh.ClearAreas();
            building = true;
            try
            {
                // A name with no builder still unloads the old scene and becomes the active, empty
                // scene; Unity instead logs an error and loads nothing.
                if (builders.TryGetValue(name, out Action build) && build != null) build();
            }
            finally
            {
                building = false;
            }
            Lifecycle.ReleaseHeld();
            int index = order.IndexOf(name);
            foreach (GameObject go in GameObject.all.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed) Messages.Send(c, "OnLevelWasLoaded", index);
        }

        internal static void ResetScenes()
        {
            builders.Clear();
            order.Clear();
            activeName = "";
            pending = null;
            building = false;
        }
    }
}
