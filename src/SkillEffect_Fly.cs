/*
 * Homes a projectile from the caster's configured bone plus offset toward a point 0.5 above the
 * target. It is removed from the caster's effect manager and hidden when Duration elapses or when
 * it touches the target.
 */
using UnityEngine;
using UnityGameFramework.Runtime;
using DG.Tweening;

public class SkillEffect_Fly : EntityLogic
{
    SkillEffectInfo skilleffectinfo;

    float starttime;
    public SkillEffect_Fly()
    {

    }
    protected internal override void OnShow(object userdata)
    {
        base.OnShow(userdata);
        skilleffectinfo = userdata as SkillEffectInfo;

        // Without a matching bone the effect keeps its spawn position.
        Transform[] trs = skilleffectinfo.self.GetComponentsInChildren<Transform>();
        foreach (var item in trs)
        {
            if (item.gameObject.name == skilleffectinfo.dre.Skeleton)
            {
                this.transform.position = item.position + skilleffectinfo.dre.Deviation;
                break;
            }
        }
        this.gameObject.transform.localScale = skilleffectinfo.dre.Scale;
        transform.localRotation = Quaternion.Euler(skilleffectinfo.dre.Rotation);

        starttime = Time.time;

    }



    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        if (gameObject.activeSelf)
        {
            Vector3 pos = skilleffectinfo.target.transform.position;
            // A fresh one-second tween starts each active frame toward the target's current
            // position, so the path follows a moving target.
            transform.DOMove(new Vector3(pos.x, pos.y + 0.5f, pos.z), 1);

            // Uses >=, so a Duration of 0 ends it on its first active update.
            if (Time.time - starttime >= skilleffectinfo.dre.Duration)
            {
                skilleffectinfo.self.EffectMgr.RemoveEffect(Entity.Id);
                if (GameEntry.GetComponent<EntityComponent>().HasEntity(Entity.Id))
                {
                    GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
                }
            }
        }
        else
        {

        }

    }

    void OnTriggerEnter(Collider line)
    {
        // A collider with no EntityController compares as null and so does not match a set target.
        if (line.gameObject.GetComponent<EntityController>() == skilleffectinfo.target)
        {
            // The manager's entry goes with the entity, as on the timeout path.
            skilleffectinfo.self.EffectMgr.RemoveEffect(Entity.Id);
            if (GameEntry.GetComponent<EntityComponent>().HasEntity(Entity.Id))
            {
                GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
            }
        }
    }
}
