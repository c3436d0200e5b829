// Stand-in for the Unity engine (UnityEngine.UI): the UI components the scripts read and write. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
        public Color color = Color.white;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Button : MonoBehaviour { }
}
