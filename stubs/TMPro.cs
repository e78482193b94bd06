// A plain stand-in for the TextMeshPro package (TMPro), not the real one: it holds the text and draws nothing.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}
