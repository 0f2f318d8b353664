// Stand-in for the engine's scene loading (UnityEngine.SceneManagement): a load happens at the end of the
// frame with the builder that the example registered under that name (Engine.Scene).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
    }
}
