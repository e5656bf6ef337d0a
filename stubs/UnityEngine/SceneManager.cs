// Stand-in for the Unity engine: scene loading (UnityEngine.SceneManagement) through the builders that the host registers in Engine.scenes.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var root in Engine.roots)
            {
                root.removed = true;
            }
            Engine.roots.Clear();
            Engine.destroyed.Clear();
            Engine.touching.Clear();
            Engine.scenes[sceneBuildIndex]();
        }
    }
}
