// Stand-in for Unity's UnityEngine.SceneManagement namespace, which EventHandler imports; the game loads scenes
// through Application.LoadLevel.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
