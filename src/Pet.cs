/*
 * Exposes a pet entity's battle slot and group from its defined properties, forwards skill-use
 * events to listeners, and records the consume value on one of its combat skills.
 */
using System.Collections.Generic;
using System;
using KBEngine;

public class Pet: PetBuffManager
{

    public Pet()
    {

    }

    public byte getBattleIndex()
    {
        // The unboxing cast requires the stored property to be a byte; any other boxed type throws
        // InvalidCastException.
        return (byte)getDefinedProperty("battleIndex");
    }

    public byte getBattleGroups()
    {
        return (byte)getDefinedProperty("battleGroups");
    }

    public void onUserskill(UInt64 skill,int entityId,float moveSpeed, float actionSpeed,int isBig)
    {
        KBEngine.Event.fireOut("onUserskill", this, skill, entityId);
    }

    public void onUserskillOver(UInt64 skill, int entityId,float moveSpeed, float actionSpeed)
    {
        KBEngine.Event.fireOut("onUserskillOver", this, skill, entityId);
    }

    public void setSkillConsume(UInt64 skill, int _value)
    {
        List<CombatPetSkill> skills = getSkillList();
        CombatPetSkill oper_skill = null;
        // Linear search by serial: the first match wins, and an unknown serial changes nothing.
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].serial == skill)
            {
                oper_skill = skills[i];
                break;
            }
        }


        if (oper_skill != null)
        {
            oper_skill.skillConsume = _value;
        }
        else
        {
        }
    }
}
