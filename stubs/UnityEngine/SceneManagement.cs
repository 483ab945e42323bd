// Stand-in of the engine's scene manager: it hands the scene index to the host, which builds it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Set by the host: builds the scene of that index.</summary>
        public static System.Action<int> loadScene;

        public static void LoadScene(int sceneBuildIndex)
        {
            loadScene(sceneBuildIndex);
        }
    }
}
