// Stand-in for Unity's UnityEngine.SceneManagement: the next frame loads the scene asked for.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene activeScene;
        internal static string sceneToLoad;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        public static void LoadScene(string sceneName)
        {
            sceneToLoad = sceneName;
        }
    }
}
