/*
 * Orbits an effect around the caster's GD_Root bone. OnShow parents it there, starts it
 * dre.Deviation.x out and Deviation.y up, takes a random slot from the caster's shared Angle list
 * and records itself in AngleTransform under that angle. OnUpdate turns it 3 degrees a frame
 * around the bone's current position, and OnHide hands the slot back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

public class SkillEffect_Rotate : EntityLogic
{

    SkillEffectInfo sei;

    EntityController self;

    /// <summary>
    /// The caster's own list, not a copy, so every orbiter takes slots from and returns them to the
    /// same list.
    /// </summary>
    List<float> angle;

    float myangle;

    Vector3 origin;

    Transform origintransform;
    public SkillEffect_Rotate()
    {

    }

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);

        sei = userData as SkillEffectInfo;

        self = sei.self;

        Transform[] trs = self.GetComponentsInChildren<Transform>(true);

        angle = sei.self.Angle;

        for (int i = 0; i < trs.Length; i++)
        {
            if (trs[i].name == "GD_Root")
            {
                transform.parent = trs[i];
                transform.localScale = sei.dre.Scale;

                origintransform = trs[i];

                origin = trs[i].position + new Vector3(0, sei.dre.Deviation.y, 0);

                transform.position = origin + new Vector3(sei.dre.Deviation.x, 0, 0);

                if (angle.Count != 0)
                {

                    int random = Random.Range(0, angle.Count);

                    // With six or more free slots it rotates straight to its angle; with fewer it
                    // measures the first orbiter AngleTransform enumerates and sits that many
                    // degrees past it, so an orbiter at bearing 100 holding slot 60 puts slot 120
                    // at 160.
                    if (angle.Count >= 6)
                    {
                        transform.RotateAround(origin, Vector3.up, angle[random]);
                    }
                    else
                    {
                        float key = 0;

                        foreach (KeyValuePair<float, Transform> t in sei.self.AngleTransform)
                        {
                            key = t.Key;
                            break;
                        }

                        Vector3 tpos = sei.self.AngleTransform[key].position;

                        float dev = angle_360(new Vector3(1, 0, 0), new Vector3(tpos.x - origin.x, 0, tpos.z - origin.z));

                        dev += angle[random] - key;

                        transform.RotateAround(origin, Vector3.up, dev);
                    }

                    if (!sei.self.AngleTransform.ContainsKey(angle[random]))
                    {
                        sei.self.AngleTransform.Add(angle[random], transform);
                    }
                    else
                    {
                        sei.self.AngleTransform[angle[random]] = transform;
                    }


                    myangle = angle[random];

                    // Remove drops the first equal value, so duplicate angles are taken one at a
                    // time.
                    angle.Remove(myangle);

                }
                else
                {
                    // No free slot: a random bearing and no record, so myangle stays 0 and hide
                    // returns nothing.
                    transform.RotateAround(origin, Vector3.up, Random.Range(0f, 360f));
                }
                // Overrides the turn RotateAround gave the orientation, so the orbit changes
                // position only.
                transform.localRotation = Quaternion.Euler(sei.dre.Rotation);
                break;
            }
        }

        foreach (var item in sei.dre.EffectSoundId)
        {
            GameEntry.GetComponent<SoundResourceComponent>().PlaySoundById(item, Entity, SoundGroup.Effect);
        }

    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        if (origintransform == null)
        {
            return;
        }
        // Recomputed each frame so the orbit follows a moving caster; at 3 degrees a frame a full
        // turn takes 120 frames, whatever their length.
        origin = origintransform.position + new Vector3(0, sei.dre.Deviation.y, 0);
        transform.RotateAround(origin, Vector3.up, 3f);
    }
    protected internal override void OnHide(object userData)
    {
        base.OnHide(userData);
        // Zero is treated as "no slot taken", so a real 0-degree slot is never returned to the
        // list. A returned slot is cleared, so a later show that takes none returns nothing.
        if (myangle != 0)
        {
            angle.Add(myangle);

            sei.self.AngleTransform.Remove(myangle);

            myangle = 0;
        }
    }

    float angle_360(Vector3 from_, Vector3 to_)
    {
        // Gives a bearing in the same sense RotateAround turns about up, in (0, 360]; a vector
        // along from_ gives 360 and an opposite one 180.
        Vector3 v3 = Vector3.Cross(from_, to_);
        if (v3.y > 0)
            return Vector3.Angle(from_, to_); // 0 ~ 180
        else
            return 360 - Vector3.Angle(from_, to_); // 180 ~ 360
    }
}
