// Stand-in for the Unity engine's immediate-mode GUI used by OnGUI screens: GUI, GUISkin, GUIStyle, GUIContent,
// ScaleMode. What is drawn in a frame goes to Engine.GuiLog; GUI y runs from the top of the screen.
namespace UnityEngine
{
    public enum ScaleMode { StretchToFill }

    public class GUIContent
    {
        public string text = "";
        public static GUIContent none { get { return new GUIContent(""); } }
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        public static implicit operator GUIStyle(string str) { return new GUIStyle(); }
    }

    public class GUISkin : Object { }

    public static class GUI
    {
        public static int depth { get; set; }
        public static GUISkin skin { get; set; }

        static Vector2 Mouse(Vector3 p) { return new Vector2(p.x, Screen.height - p.y); }
        static string R(Rect r) { return string.Format("{0:F0},{1:F0} {2:F0}x{3:F0}", r.x, r.y, r.width, r.height); }
        static void Log(string what) { Engine.GuiLog.Add(what); }

        // The control that took the current press, known by its rect as Unity knows its hot control: only it sees
        // the press, and those drawn after it see none. A new press clears it.
        internal static Rect? hot;
        static bool Take(Rect position, bool pressed)
        {
            if (!pressed || (hot != null && !hot.Equals(position))) return false;
            hot = position;
            return true;
        }

        public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            Log("DrawTexture " + (image == null ? "null" : image.name) + " " + R(position));
        }
        public static void Label(Rect position, string text, GUIStyle style) { Log("Label \"" + text + "\" " + R(position)); }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            Log("Button \"" + content.text + "\" " + R(position));
            return Take(position, Input.down && position.Contains(Mouse(Input.mousePosition)));
        }
        // True in every frame the mouse is held on it, from a press that began inside it.
        public static bool RepeatButton(Rect position, string text, GUIStyle style) { return RepeatButton(position, new GUIContent(text), style); }
        public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style)
        {
            Log("RepeatButton \"" + content.text + "\" " + R(position));
            return Take(position, Input.held && position.Contains(Mouse(Input.pressPosition)) && position.Contains(Mouse(Input.mousePosition)));
        }
    }
}
