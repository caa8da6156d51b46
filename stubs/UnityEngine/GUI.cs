// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout, Event); OnGUI is never called since nothing is drawn.
namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }
    public partial class Event
    {
        public static Event current { get; set; } = new Event();
        public EventType type { get; set; } = EventType.Layout;
        public Vector2 mousePosition { get; set; }
        public KeyCode keyCode { get; set; }
        public void Use() => type = EventType.Used;
    }
    public sealed partial class GUILayoutOption { }
    public partial class GUIStyle { }
    public static partial class GUI
    {
        public delegate void WindowFunction(int id);
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
        public static Color color { get; set; } = Color.white;
    }
    public static partial class GUILayout
    {
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) => selected;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
    }
}
