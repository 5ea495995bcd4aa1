// Stand-in for the Unity engine, written from the scripts' calls: scene loading.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame every object not kept by DontDestroyOnLoad goes, and the scene
        /// the host registered under that name is built.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.next_scene = sceneName;
        }
    }
}
