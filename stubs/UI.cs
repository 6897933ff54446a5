// Stand-in for the Unity engine's UI: a Text keeps its values, and a layout rebuild sizes it to its text.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public int fontSize = 14;
        public Color color;
        public Font font;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public static class LayoutRebuilder
    {
        // A plain fixed width per character, scaled by the font size.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            Text text = layoutRoot.GetComponent<Text>();
            layoutRoot.sizeDelta = new Vector2(text.text.Length * text.fontSize * 0.5f, layoutRoot.sizeDelta.y);
        }
    }
}
