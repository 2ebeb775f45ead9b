// Stand-in for the Unity engine's SceneManager: loading scene N destroys the objects of the scene
// being left (not those kept alive) and runs the builder that the host registered for N, in
// place of the scene file.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name { get { return "Scene" + buildIndex; } }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>The builders of the scenes, by id, registered by the host.</summary>
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<(int id, AsyncOperation op, int frame)> pending = new List<(int, AsyncOperation, int)>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeSceneId }; }

        public static void LoadScene(int sceneBuildIndex) { Activate(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            pending.Add((sceneBuildIndex, op, Time.frameCount));
            return op;
        }

        /// <summary>Called each frame: a load reaches 0.9 after a frame, and activates once allowed.</summary>
        internal static void Tick()
        {
            foreach (var p in pending.ToArray())
            {
                if (p.frame == Time.frameCount) continue;
                p.op.progress = 0.9f;
                if (!p.op.allowSceneActivation) continue;
                pending.Remove(p);
                Activate(p.id);
                p.op.Complete();
            }
        }

        static void Activate(int id)
        {
            Engine.UnloadScene();
            Engine.activeSceneId = id;
            if (builders.TryGetValue(id, out Action build)) build();
            sceneLoaded?.Invoke(new Scene { buildIndex = id }, LoadSceneMode.Single);
        }
    }
}
