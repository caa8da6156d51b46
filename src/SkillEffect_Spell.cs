/*
 * Renders a Spell entity: OnShow links itself as the spell's renderObj, takes its MoveSpeed,
 * position and direction and plays its sounds. OnUpdate glides it across the ground toward
 * petPoition at its own height, or jumps straight there when 50 or more units away.
 */
using UnityEngine;
using UnityGameFramework.Runtime;

public class SkillEffect_Spell : EntityController
{
    Spell spell;


    protected internal override void OnShow(object userData)
    {

        spell = userData as Spell;
        spell.renderObj = this;

        // The property must hold a boxed float, or the unboxing cast throws.
        moveSpeed = (float)spell.getDefinedProperty("MoveSpeed");

        petPoition = spell.position;

        transform.position = spell.position;

        // Direction components are reordered: y becomes the x angle, z the y angle and x the z
        // angle.
        transform.rotation = Quaternion.Euler(new Vector3(spell.direction.y, spell.direction.z, spell.direction.x));

        if (spell.dre != null)
        {
            foreach (var item in spell.dre.EffectSoundId)
            {
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundById(item, Entity, SoundGroup.Effect);
            }
        }
    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {

        float distance = Vector3.Distance(new Vector3(petPoition.x, 0, petPoition.z), new Vector3(transform.position.x, 0, transform.position.z));



        if (distance < 50)
        {
            if (distance > 0.01f)
            {
                Vector3 v = transform.position;
                Vector3 steer = (petPoition - v);
                steer.y = 0;
                steer.Normalize();
                steer *= moveSpeed * Time.deltaTime;

                // With moveSpeed 5 at 0.02 seconds a frame each step is 0.1, so a remaining 0.08
                // lands on the target's ground point, keeping the current height.
                if (distance > moveSpeed * Time.deltaTime || steer.magnitude > moveSpeed * Time.deltaTime)
                {
                    steer.y = petPoition.y;
                    v += steer;
                }
                else
                {
                    v = petPoition;
                }
                v.y = transform.position.y;
                transform.position = v;
            }
        }
        else
        {
            // The jump takes the target's height too, unlike the glide.
            transform.position = petPoition;
        }
    }
    protected internal override void OnHide(object userData)
    {

    }
}
