// Stand-in for Unity's UnityEngine.SceneManagement: one scene that holds every root object; loading
// a scene by name only records it. Unity is not available here.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string sceneName;

        public string name { get { return sceneName ?? "Main"; } }
        public int buildIndex { get { return 0; } }
        public bool isLoaded { get { return true; } }
        public bool IsValid() { return true; }

        public GameObject[] GetRootGameObjects()
        {
            return EngineLoop.Roots().ToArray();
        }
    }

    public static class SceneManager
    {
        static Scene active = new Scene();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount { get { return 1; } }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Loading only renames the active scene and raises sceneLoaded at once, and the async
            // forms return an operation that is already finished. Unity completes a load later
            // and, in Single mode, destroys the old scene's objects.
            active = new Scene { sceneName = sceneName };
            var h = sceneLoaded;
            if (h != null) h(active, mode);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene("Scene" + sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            AsyncOperation op = new AsyncOperation();
            op.SetDone();
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            AsyncOperation op = new AsyncOperation();
            op.SetDone();
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync("Scene" + sceneBuildIndex);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            op.SetDone();
            return op;
        }
    }
}
