// Stand-in for Unity's SceneManager: a load happens at the end of the frame, destroys what
// DontDestroyOnLoad did not keep, and lets the host build the scene's objects.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene _active;

        internal static void Reset()
        {
            _active = new Scene();
        }

        public static Scene GetActiveScene()
        {
            return _active;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadSceneAsync(sceneName, mode);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // An index outside the build list throws here, while Unity logs an error and loads
            // nothing.
            LoadScene(Host.BuildScenes[sceneBuildIndex]);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation { sceneName = sceneName, additive = mode == LoadSceneMode.Additive };
            World.loads.Add(operation);
            return operation;
        }

        internal static void Load(AsyncOperation operation)
        {
            var scene = new Scene { name = operation.sceneName };
            if (!operation.additive)
            {
                World.UnloadScene();
                _active = scene;
            }
            World.Build(() => Host.SceneBuilder?.Invoke(scene.name));
            operation.isDone = true;
        }
    }
}
