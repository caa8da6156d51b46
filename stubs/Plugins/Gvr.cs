// Stand-in for the Google VR SDK: the controller (its button and touchpad follow the Player's pointer) and the pointer raycaster.
using UnityEngine;

public class GvrController : MonoBehaviour
{
    public static bool ClickButtonDown => Input.GetMouseButtonDown(0);
    public static bool ClickButtonUp => Input.GetMouseButtonUp(0);
    // The app button is the back key, as on the phone.
    public static bool AppButtonDown => Input.GetKeyDown(KeyCode.Escape);
    // The pad is touched while the pointer is held down (from "down" to "up").
    public static bool IsTouching => Input.GetMouseButton(0);
    public static bool TouchUp => Input.GetMouseButtonUp(0);
    // Where the touch is on the pad: its centre until the Player's "swipe" slides it; it stays there until the next "down".
    public static Vector2 TouchPos { get; set; } = new Vector2(0.5f, 0.5f);
}

public class GvrPointerGraphicRaycaster : MonoBehaviour
{
}

namespace Gvr.Internal
{
    public class ControllerState
    {
    }
}
