/*
 * Spawns an effect at a named bone of the caster facing the caster's forward, applies offset,
 * scale and extra rotation, and plays its sounds. It is then timed with dre.Duration: positive
 * removes and hides it once elapsed, negative does so after the absolute value and hands the same
 * info back to AddEffect, and zero leaves its lifetime to others.
 */
using UnityEngine;
using UnityGameFramework.Runtime;

public class SkillEffect_SkeletonPostion : EntityLogic
{

    SkillEffectInfo skilleffectinfo;

    float starttime;

    public SkillEffect_SkeletonPostion()
    {

    }

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);

        skilleffectinfo = userData as SkillEffectInfo;

        starttime = Time.time;

        // Inactive children are searched too; with no match the effect keeps its spawn placement.
        Transform[] trs = skilleffectinfo.self.GetComponentsInChildren<Transform>(true);

        for (int i = 0; i < trs.Length; i++)
        {
            if (trs[i].name == skilleffectinfo.dre.Skeleton)
            {
                transform.position = trs[i].position;

                transform.forward = skilleffectinfo.self.transform.forward;

                // The offset is added in world space after facing, so it does not turn with the
                // caster.
                transform.position += skilleffectinfo.dre.Deviation;
                transform.localScale = skilleffectinfo.dre.Scale;
                transform.localEulerAngles += skilleffectinfo.dre.Rotation;

                break;
            }
        }

        foreach (var item in skilleffectinfo.dre.EffectSoundId)
        {
            GameEntry.GetComponent<SoundResourceComponent>().PlaySoundById(item, Entity, SoundGroup.Effect);
        }
    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);

        // Checked on every update, whether or not the object is active.
        if (skilleffectinfo.dre.Duration > 0)
        {
            if (Time.time - starttime > skilleffectinfo.dre.Duration)
            {
                skilleffectinfo.self.EffectMgr.RemoveEffect(Entity.Id);

                if (GameEntry.GetComponent<EntityComponent>().HasEntity(Entity.Id))
                {
                    GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
                }

            }

        }
        else if (skilleffectinfo.dre.Duration < 0)
        {
            // With Duration -1.5 it cycles every 1.5 seconds.
            if (Time.time - starttime > Mathf.Abs(skilleffectinfo.dre.Duration))
            {
                skilleffectinfo.self.EffectMgr.RemoveEffect(Entity.Id);

                if (GameEntry.GetComponent<EntityComponent>().HasEntity(Entity.Id))
                {
                    GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
                }

                skilleffectinfo.self.EffectMgr.AddEffect(skilleffectinfo.dre.Id, skilleffectinfo);
            }
        }

    }
}
