using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;

/// <summary>
/// Base of the items the player drags onto a target (the egg hammer, a card pack). While dragged
/// the item follows the laser; Crash tells whether it was released over Target.
/// </summary>
public abstract class ItemMoveEvent : MonoBehaviour
{
    public GameObject Target { get; private set; }
    public object UserData { get; set; }
    public int ID { get; set; }
    public bool Crash { get; private set; }

    void Awake()
    {
        EventTrigger trigger = gameObject.GetOrAddComponent<EventTrigger>();
        add(trigger, EventTriggerType.BeginDrag, BeginDrag);
        add(trigger, EventTriggerType.Drag, Drag);
        add(trigger, EventTriggerType.EndDrag, EndDrag);
    }

    void add(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> call)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(call);
        trigger.triggers.Add(entry);
    }

    public void SetTarget(GameObject target)
    {
        Target = target;
    }

    protected virtual void BeginDrag(BaseEventData arg)
    {
        Crash = false;
    }

    protected virtual void Drag(BaseEventData arg)
    {
        transform.position = HandleInput.LR.GetPosition(1);
    }

    protected virtual void EndDrag(BaseEventData arg)
    {
        GameObject over = ((PointerEventData)arg).pointerCurrentRaycast.gameObject;
        Crash = over != null && over.transform.IsChildOf(Target.transform);
    }
}
