using System.Collections.Generic;
using GameFramework.Event;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;

/// <summary>
/// The controller's laser. It points where the head looks: each frame it takes the main camera's
/// pose and runs LR from there to a point 1 unit ahead, where dragged items are held. A hand card
/// pressed in battle is thrown at the opponent's pet when it can be.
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

    void Start()
    {
        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.ShowEntitySuccess, OnShowEntity);
    }

    void OnShowEntity(object sender, GameEventArgs e)
    {
        Entity entity = ((ShowEntitySuccessEventArgs)e).Entity;
        if (!(entity.Logic is XBattleCard))
            return;
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener(data =>
        {
            MagicCard card = entity.GetComponent<MagicCard>();
            if (card.canbedrag)
            {
                card.fly(new Vector2(-1, 1));
                ((XBattleCard)entity.Logic).lightoff();
            }
        });
        entity.gameObject.GetOrAddComponent<EventTrigger>().triggers = new List<EventTrigger.Entry> { entry };
    }

    void LateUpdate()
    {
        transform.position = Camera.main.transform.position;
        transform.rotation = Camera.main.transform.rotation;
        LR.SetPosition(0, transform.position);
        LR.SetPosition(1, transform.position + transform.forward);
    }
}
