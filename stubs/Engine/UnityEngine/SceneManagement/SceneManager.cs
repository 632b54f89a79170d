// Stand-in for the Unity engine: SceneManager, loading scenes through the Host's registered builders.
namespace UnityEngine.SceneManagement
{
    /// <summary>Loads scenes: at the end of the frame every root not kept by DontDestroyOnLoad goes and the host builds the scene.</summary>
    public static class SceneManager
    {
        /// <summary>Name of the last scene loaded.</summary>
        internal static string activeSceneName = "";

        public static void LoadScene(string sceneName)
        {
            Host.RequestScene(sceneName);
        }
    }
}
