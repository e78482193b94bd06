// A plain stand-in for Unity's scenes, sound, mesh renderer and events (UnityEngine), not the real engine:
// nothing is loaded from disk, played or drawn.
using System.Linq;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Material
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material { get; } = new Material();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static int activeIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };

        // Destroys every object that DontDestroyOnLoad does not keep; the scene's own objects are the host's to build.
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var gameObject in GameObject.all.Where(g => !g.kept).ToList())
                Object.Destroy(gameObject);
            activeIndex = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction _calls;

        public void AddListener(UnityAction call) => _calls += call;

        public void Invoke() => _calls?.Invoke();
    }
}
