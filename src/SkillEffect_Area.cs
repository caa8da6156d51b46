/*
 * Places an area effect at the target's origin plus dre.Deviation, faces it from caster to target,
 * plays its sounds, and times it with dre.Duration. A positive value removes and hides it once
 * elapsed; a negative one does so after its absolute value and re-adds the same info, so the
 * effect repeats; zero leaves its lifetime to others.
 */
using UnityEngine;
using UnityGameFramework.Runtime;
using DG.Tweening;

public class SkillEffect_Area : EntityLogic
{
    SkillEffectInfo skilleffectinfo;

    float starttime;

    public float frame;
    public SkillEffect_Area()
    {

    }


    protected internal override void OnShow(object userdata)
    {
        base.OnShow(userdata);

        skilleffectinfo = userdata as SkillEffectInfo;

        starttime = Time.time;

        this.gameObject.transform.localScale = skilleffectinfo.dre.Scale;

        transform.position = skilleffectinfo.target.originpos + skilleffectinfo.dre.Deviation;

        transform.localRotation = Quaternion.Euler(skilleffectinfo.dre.Rotation);

        // Sets the facing to the caster-to-target direction after the configured rotation.
        transform.forward = skilleffectinfo.target.originpos - skilleffectinfo.self.originpos;

        foreach (var item in skilleffectinfo.dre.EffectSoundId)
        {
            GameEntry.GetComponent<SoundResourceComponent>().PlaySoundById(item, Entity, SoundGroup.Effect);
        }


    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);

        // Timing is checked only while active; starttime is not reset, so an effect reactivated
        // after its time is up ends on that update.
        if (gameObject.activeSelf)
        {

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

                // With Duration -2 shown at time 10, the first update after time 12 removes, hides
                // and re-adds it.
                if (Time.time - starttime > Mathf.Abs(skilleffectinfo.dre.Duration))
                {
                    skilleffectinfo.self.EffectMgr.RemoveEffect(Entity.Id);

                    // This entity is hidden even when the manager no longer lists it, so only the
                    // re-added one carries the loop on.
                    if (GameEntry.GetComponent<EntityComponent>().HasEntity(Entity.Id))
                    {
                        GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
                    }

                    // Re-adding with the same info makes the loop restart.
                    skilleffectinfo.self.EffectMgr.AddEffect(skilleffectinfo.dre.Id, skilleffectinfo);
                }

            }
        }
        else
        {
        }

    }
}
