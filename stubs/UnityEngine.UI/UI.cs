// Stand-in for the Unity engine's UI kit: graphics keep their colour and text and draw nothing.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class GraphicRaycaster : Behaviour { }
}
