// Stand-in for Unity's scene loading (UnityEngine.SceneManagement).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the next frame, disables and drops every object of the scene and its coroutines, then
        /// builds it again through Engine.sceneBuilder.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestLoad();
        }
    }
}
