// Stand-in for UnityEngine.SceneManagement: scenes load by build index at the end of the frame, from the
// builders the host registered (Engine.RegisterScene).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Runtime.PendingScene = sceneBuildIndex;
            return new AsyncOperation();
        }
    }
}
