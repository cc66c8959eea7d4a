// Stand-in for the Unity engine's scene management: scenes are built by the Engine host from its registry.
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
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => Engine.ActiveScene;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.RequestScene(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Engine.RequestScene(sceneName, mode);
            // Unlike Unity's, the returned AsyncOperation has no progress or isDone; the scene
            // loads at the next Frame.
            return new AsyncOperation();
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
    }
}
