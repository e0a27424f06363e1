// Stand-in for UnityEngine.GUI (plain, for running the scripts off-device): each call is written as a line to
// Host.Drawn.
using System.Globalization;

namespace UnityEngine
{
    public static class GUI
    {
        static GUISkin current;

        public static GUISkin skin { get { return current ? current : (current = new GUISkin()); } set { current = value; } }
        public static Color contentColor = Color.white;

        public static void DrawTexture(Rect position, Texture image)
        {
            Host.Drawn.Add("DrawTexture " + (image ? image.name : "null") + " " + Format(position));
        }

        public static void Label(Rect position, string text)
        {
            Host.Drawn.Add("Label " + Format(position) + " " + text);
        }

        // True while mouse button 0 is held over the rect (GUI y runs down from the top of the screen).
        public static bool RepeatButton(Rect position, string text, GUIStyle style)
        {
            Host.Drawn.Add("RepeatButton " + Format(position) + " " + text);
            Vector3 mouse = Input.mousePosition;
            return Input.GetMouseButton(0) && position.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
        }

        static string Format(Rect r)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3})", r.x, r.y, r.width, r.height);
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }

    public class GUIStyle
    {
        public int fontSize;
    }
}
