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
        // The (byte) unboxing throws unless the property is stored as a byte.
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

    /// <summary>
    /// Linear search of getSkillList by serial. If no skill matches, nothing changes.
    /// </summary>
    public void setSkillConsume(UInt64 skill, int _value)
    {
        List<CombatPetSkill> pets = getSkillList();
        CombatPetSkill oper_pet = null;
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i].serial == skill)
            {
                oper_pet = pets[i];
                break;
            }
        }


        if (oper_pet != null)
        {
            oper_pet.skillConsume = _value;
        }
        else
        {
        }
    }
}
