// A stand-in for Unity's UnityEngine.UI, not the engine: only the members that src/ and the example call.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
