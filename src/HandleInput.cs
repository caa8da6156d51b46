using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// The controller's laser. It points where the head looks: each frame it takes the main camera's
/// pose and runs LR from there to a point 1 unit ahead, where dragged items are held.
/// </summary>
public class HandleInput : MonoBehaviour
{
    public static LineRenderer LR;
    public static Transform Laser;

    void Awake()
    {
        Laser = transform;
        LR = gameObject.GetOrAddComponent<LineRenderer>();
        LateUpdate();
    }

    void LateUpdate()
    {
        transform.position = Camera.main.transform.position;
        transform.rotation = Camera.main.transform.rotation;
        LR.SetPosition(0, transform.position);
        LR.SetPosition(1, transform.position + transform.forward);
    }
}
