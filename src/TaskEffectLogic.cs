/*
 * An effect entity shown by ClearingTask with the card as userData. It parents itself to the
 * card's display object with a fixed local pose. It hides itself if the card is already obsolete,
 * when a scene unload succeeds, or on any controller click. The unload subscription made in OnShow
 * is removed in OnHide.
 */
using GameFramework;
using System;
using UnityEngine;
using UnityGameFramework.Runtime;

public class TaskEffectLogic : EntityLogic
{
    private ClearingTask ct;

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        ct = userData as ClearingTask;
        // If the claim click was handled before this entity appeared, the effect hides
        // immediately.
        if (ct.Obsolete)
            GameEntry.GetComponent<EntityComponent>().HideEntity(Entity);
        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.UnloadSceneSuccess, hide);
        transform.parent = ct.displayObject.gameObject.transform;
        transform.localPosition = new Vector3(260, -230, 0);
        transform.localRotation = Quaternion.identity;
        // The large scale offsets the card's 0.0005 display scale: 480 × 0.0005 = 0.24 world
        // units.
        transform.localScale = new Vector3(480, 610, 500);
    }

    protected internal override void OnHide(object userData)
    {
        base.OnHide(userData);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.UnloadSceneSuccess, hide);
    }

    private void hide(object sender, GameFramework.Event.GameEventArgs arg)
    {
        GameEntry.GetComponent<EntityComponent>().HideEntity(Entity);
    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        if (GvrController.ClickButtonDown)
            GameEntry.GetComponent<EntityComponent>().HideEntity(Entity);
    }
}
