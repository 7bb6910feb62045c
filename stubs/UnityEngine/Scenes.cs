// Stand-in for Unity's UI text and scene loading.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    // Scenes are built by methods that the host registers by build index.
    public static class SceneManager
    {
        public static Dictionary<int, Action> scenes = new();

        public static void LoadScene(int sceneBuildIndex)
        {
            GameObject.scene.ForEach(o => o.components.Append<Object>(o).ToList().ForEach(x => x.destroyed = true));
            GameObject.scene.Clear();
            scenes[sceneBuildIndex]();
        }
    }
}
