// Stand-in for the Unity engine (not Unity's code): the UI components that the scripts use.
namespace UnityEngine.UI
{
    /// <summary>
    /// Shows a sprite in a colour, filled to a fraction.
    /// </summary>
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public float fillAmount { get; set; } = 1;
    }

    /// <summary>
    /// Shows a text in a colour.
    /// </summary>
    public class Text : Behaviour
    {
        public string text { get; set; }

        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// Takes clicks while it is enabled.
    /// </summary>
    public class Button : Behaviour
    {
    }
}
