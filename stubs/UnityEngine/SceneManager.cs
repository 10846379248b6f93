// Part of the plain stand-in of the Unity engine API: scene loading. A load destroys what isn't
// kept with DontDestroyOnLoad and runs what the host registered for that scene index.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get { return buildIndex.ToString(); } }
        public bool isLoaded { get { return true; } }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static int active = -1;
        static int pending = -1;
        static AsyncOperation pendingOperation;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }

        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }
        public static void LoadScene(string sceneName) { LoadScene(int.Parse(sceneName)); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(int.Parse(sceneName)); }

        internal static void LoadPending()
        {
            if (pending < 0 || (pendingOperation != null && !pendingOperation.allowSceneActivation)) return;
            int index = pending;
            var operation = pendingOperation;
            pending = -1;
            pendingOperation = null;
            foreach (var go in GameObject.all.ToArray())
                if (!go.keepOnLoad && go.transform.parent == null) go.DestroyNow();
            active = index;
            Time.LevelLoaded();
            Action build;
            if (Engine.scenes.TryGetValue(index, out build)) build();
            if (operation != null) { operation.progress = 1f; operation.isDone = true; }
            if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset() { active = pending = -1; pendingOperation = null; }
    }
}
