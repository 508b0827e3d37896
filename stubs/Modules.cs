// Stand-in for the Unity engine's modules that src/ calls: UnityEngine.Events, UnityEngine.Rendering,
// UnityEngine.SceneManagement and UnityEngine.UI. Scenes are built in code by builders that Player holds.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        static List<string> layers = new List<string> { "Default" };
        public int sortingOrder;
        public int sortingLayerID;

        public string sortingLayerName
        {
            set
            {
                if (!layers.Contains(value)) layers.Add(value);
                sortingLayerID = layers.IndexOf(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>LoadScene swaps the scene at the end of the frame; DontDestroyOnLoad roots stay.</summary>
    public static class SceneManager
    {
        internal static string active = "";

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Player.nextScene = sceneName;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
