/*
 * Drag handler for the egg hammer: it records the hammer's position and rotation when a drag
 * begins and puts both back when the drag ends.
 */
using UnityEngine;

class EggHammerMove : ItemMoveEvent
{
    Vector3 _pos;
    Quaternion _rot;
    protected override void BeginDrag(UnityEngine.EventSystems.BaseEventData arg)
    {
        base.BeginDrag(arg);
        _pos = transform.position;
        _rot = transform.rotation;
    }
    protected override void Drag(UnityEngine.EventSystems.BaseEventData arg)
    {
        base.Drag(arg);
    }
    protected override void EndDrag(UnityEngine.EventSystems.BaseEventData arg)
    {
        base.EndDrag(arg);
        transform.position = _pos;
        transform.rotation = _rot;
    }
}
