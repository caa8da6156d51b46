/*
 * A shown effect entity moves to the Transform passed as user data and hides its own entity when a
 * TimeOut event fires. The TimeOut subscription made on show is removed on hide, so each show gets
 * exactly one listener.
 */
using UnityGameFramework.Runtime;

public class AwardAroundedEffectLogic: EntityLogic
{
    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.TimeOut,disappear);

        var parent = userData as UnityEngine.Transform;
        transform.position = parent.position;

    }
  
    protected internal override void OnHide(object userData)
    {
        base.OnHide(userData);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.TimeOut, disappear);


    }

    void disappear(object sender, GameFramework.Event.GameEventArgs args)
    {
        GameEntry.GetComponent<EntityComponent>().HideEntity(Entity);    
    }
}
