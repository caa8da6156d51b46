/*
 * Sends an effect from the target's configured bone back to the same-named bone on the caster
 * along a bent path. A helper object made in OnShow and destroyed in OnHide is the effect's parent
 * and carries the straight-line motion, while the effect is offset from it along a random
 * direction by a parabola that peaks half-way. Reaching within 0.2 of the caster's bone reports
 * onSkillHit and removes the effect; touching the target or a positive Duration running out
 * removes it without that report.
 */
using UnityEngine;
using UnityGameFramework.Runtime;

public class SkillEffect_FlyBack : EntityLogic
{

    SkillEffectInfo skilleffectinfo;

    float starttime;

    private float currentspeed = 10;

    private float MaxDistence;

    private float a;

    private float MaxDev = 1;

    private GameObject parent;

    private Vector3 dir;

    private Transform Selfpos;

    public SkillEffect_FlyBack()
    {

    }

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);

        // A new helper per show; it starts at the world origin unless a target bone matches.
        parent = new GameObject();

        skilleffectinfo = userData as SkillEffectInfo;

        Transform[] trs = skilleffectinfo.target.GetComponentsInChildren<Transform>();

        foreach (var item in trs)
        {
            if (item.gameObject.name == skilleffectinfo.dre.Skeleton)
            {
                parent.transform.position = item.position + skilleffectinfo.dre.Deviation;

                transform.position = item.position + skilleffectinfo.dre.Deviation;

                transform.parent = parent.transform;

                break;
            }
        }

        Transform[] trs1 = skilleffectinfo.self.GetComponentsInChildren<Transform>();

        foreach (var item in trs1)
        {
            if (item.name == skilleffectinfo.dre.Skeleton)
            {
                Selfpos = item;
                break;
            }
        }

        this.gameObject.transform.localScale = skilleffectinfo.dre.Scale;

        transform.localRotation = Quaternion.Euler(skilleffectinfo.dre.Rotation);

        starttime = Time.time;

        // x in [-1, 1] and y in [0, 1], so the bend never points down; it is not normalized, so
        // the peak offset is MaxDev times its length, at most about 1.41.
        dir = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0, 1f), 0);

        MaxDistence = Vector3.Distance(transform.position, Selfpos.position);

        // Same parabola as the enemy card: with MaxDistence 6, a is -1/9, and 1.5 units from the
        // bone dev = 2.25 * -1/9 + 1 = 0.75.
        a = -MaxDev / Mathf.Pow(MaxDistence / 2, 2);

        foreach (int item in skilleffectinfo.dre.EffectSoundId)
        {
            GameEntry.GetComponent<SoundResourceComponent>().PlaySoundById(item, Entity, SoundGroup.Effect);
        }
    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        if (gameObject.activeSelf)
        {
            Vector3 targetpos = Selfpos.position;

            float currentdis = Vector3.Distance(parent.transform.position, targetpos);

            // Arrival is judged on the helper, so the sideways offset never delays the hit.
            if (currentdis <= 0.2f)
            {
                skilleffectinfo.self.onSkillHit(skilleffectinfo.skillid);

                skilleffectinfo.self.EffectMgr.RemoveEffect(Entity.Id);
                if (GameEntry.GetComponent<EntityComponent>().HasEntity(Entity.Id))
                {
                    GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
                }
            }

            float dev = 0;

            if (0 < currentdis && currentdis < MaxDistence / 2)
            {
                dev = parabolic(currentdis - MaxDistence / 2);
            }
            else if (currentdis > MaxDistence / 2 && currentdis < MaxDistence)
            {
                dev = parabolic(currentdis - MaxDistence / 2);
            }

            // The helper moves toward the caster's bone, the same point the distance is measured to.
            parent.transform.position = Vector3.MoveTowards(parent.transform.position, targetpos, currentspeed * Time.deltaTime);

            // The offset is in world space, not relative to the path.
            transform.position = parent.transform.position + dev * dir;

            // A Duration of 0 or less leaves arrival and touching as the only ways to end.
            if (skilleffectinfo.dre.Duration > 0)
            {
                if (Time.time - starttime >= skilleffectinfo.dre.Duration)
                {
                    skilleffectinfo.self.EffectMgr.RemoveEffect(Entity.Id);
                    if (GameEntry.GetComponent<EntityComponent>().HasEntity(Entity.Id))
                    {
                        GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
                    }
                }
            }
        }
        else
        {

        }
    }
    protected internal override void OnHide(object userData)
    {
        base.OnHide(userData);
        Destroy(parent);
    }

    void OnTriggerEnter(Collider line)
    {
        if (line.gameObject.GetComponent<EntityController>() == skilleffectinfo.target)
        {
            skilleffectinfo.self.EffectMgr.RemoveEffect(Entity.Id);
            if (GameEntry.GetComponent<EntityComponent>().HasEntity(Entity.Id))
            {
                GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
            }

        }
    }

    float parabolic(float x)
    {
        return x * x * a + MaxDev;
    }
}
