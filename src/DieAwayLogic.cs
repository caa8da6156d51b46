using UnityGameFramework.Runtime;

/// <summary>
/// One-shot effect placed at the Transform given as userData; it hides itself after 2 seconds.
/// </summary>
public class DieAwayLogic : EntityLogic
{
    float time;

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        transform.position = (userData as UnityEngine.Transform).position;
        time = 0;
    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        time += elapseSeconds;
        if (time >= 2)
        {
            GameEntry.GetComponent<EntityComponent>().HideEntity(Entity);
        }
    }
}
