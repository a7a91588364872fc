// Stand-in for the studio framework's Help utilities: a shared random source and root-component lookup in a scene.
using UnityEngine.SceneManagement;

public static class Help
{
    public static System.Random Random = new System.Random();

    public static T GetRootComponent<T>(Scene scene) where T : class
    {
        foreach (var root in scene.GetRootGameObjects())
        {
            var component = root.GetComponent<T>();
            if (component != null)
                return component;
        }
        return null;
    }
}
