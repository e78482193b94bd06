// A plain stand-in for Unity's UI package (UnityEngine.UI), not the real one: it draws nothing.
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour { }

    public class Image : MonoBehaviour
    {
        public Color color;
    }
}
