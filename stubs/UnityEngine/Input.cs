// Stand-in for the Unity engine: Input (keys, mouse buttons, touches) fed by EngineHost.PressKey and EngineHost.Pointer.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27, Comma = 44, Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57, B = 98, C = 99, F = 102, J = 106, M = 109, N = 110, V = 118, X = 120, Z = 122, Mouse0 = 323, Mouse1 = 324
    }

    public partial struct Touch { }

    // One-frame key presses (EngineHost.PressKey) and mouse button states (EngineHost.Pointer) take effect in the next frame.
    public static partial class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), wanted = new HashSet<KeyCode>();
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static void Press(KeyCode k) => pending.Add(k);
        internal static void Hold(KeyCode k, bool on) { if (on) wanted.Add(k); else wanted.Remove(k); }
        internal static void BeginFrame()
        {
            var now = new HashSet<KeyCode>(pending.Concat(wanted));
            down = new HashSet<KeyCode>(now.Except(held)); up = new HashSet<KeyCode>(held.Except(now)); held = now;
            pending.Clear();
        }
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        /// <summary>
        /// Always empty in this stub, unlike Unity, where Input.touches lists the touches active in
        /// the current frame.
        /// </summary>
        public static Touch[] touches => new Touch[0];
    }
}
