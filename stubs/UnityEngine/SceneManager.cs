// Part of the plain stand-in of the Unity engine API: scene loading. A load destroys what isn't
// kept with DontDestroyOnLoad and runs what the host registered for that scene index.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static int pending = -1;
        static AsyncOperation pendingOperation;

        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        internal static void LoadPending()
        {
            if (pending < 0 || (pendingOperation != null && !pendingOperation.allowSceneActivation)) return;
            int index = pending;
            var operation = pendingOperation;
            pending = -1;
            pendingOperation = null;
            foreach (var go in GameObject.all.ToArray())
                if (!go.keepOnLoad && go.transform.parent == null) go.DestroyNow();
            Time.LevelLoaded();
            Action build;
            if (Engine.scenes.TryGetValue(index, out build)) build();
            if (operation != null) { operation.progress = 1f; operation.isDone = true; }
        }

        internal static void Reset() { pending = -1; pendingOperation = null; }
    }
}
