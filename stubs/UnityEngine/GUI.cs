// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout, Event); OnGUI is never called since nothing is drawn.
namespace UnityEngine
{
    public enum EventType { Repaint = 7, Layout = 8 }
    public partial class Event
    {
        public static Event current { get; } = new Event();
        public EventType type => EventType.Layout;
    }
    public static partial class GUI
    {
        public delegate void WindowFunction(int id);
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;
    }
    public static partial class GUILayout
    {
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static int Toolbar(int selected, string[] texts) => selected;
        public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;
        public static void EndScrollView() { }
        public static void Label(string text) { }
    }
}
