/*
 * Gives typed access to an entity's combat properties and turns server property-change callbacks
 * into events. The getters unbox getDefinedProperty results to int, so a value stored as any other
 * type throws InvalidCastException. Each set_ callback fires an event carrying the entity, the old
 * value and the current value.
 */
using System.Collections.Generic;
using KBEngine;
using GameFramework;
using UnityEngine;
public class CombatPropertys : GameObj
{
    /// <summary>
    /// Built once by getSkillList and then reused.
    /// </summary>
    private List<CombatPetSkill> m_PetSkillLIst;
    public CombatPropertys()
    {
    }
    public int getHP()
    {
        return (int)getDefinedProperty("HP");
    }
    public int getHPMax()
    {
        return (int)getDefinedProperty("HP_Max");
    }
    public int getMP()
    {
        return (int)getDefinedProperty("MP");
    }
    public int getMPMax()
    {
        return (int)getDefinedProperty("MP_Max");
    }
    public List<CombatPetSkill> getSkillList()
    {
        // The list is built lazily, so later changes to the skillList property do not show up in
        // the cached list.
        if (m_PetSkillLIst == null)
        {
            m_PetSkillLIst = new List<CombatPetSkill>();
            Dictionary<string, object> skillInfos = (Dictionary<string, object>)getDefinedProperty("skillList");
            // The property must be a dictionary whose "values" entry holds a list of per-skill
            // dictionaries.
            List<object> skillListInfos = (List<object>)skillInfos["values"];
            for (int i = 0; i < skillListInfos.Count; i++)
            {
                Dictionary<string, object> skillInfo = (Dictionary<string, object>)skillListInfos[i];
                CombatPetSkill skill = new CombatPetSkill(skillInfo);
                m_PetSkillLIst.Add(skill);
            }
        }

        return m_PetSkillLIst;
    }
    public void set_MP(object old)
    {
        KBEngine.Event.fireOut("set_MP", new object[] { this, old, getDefinedProperty("MP") });
    }

    public void set_HP(object old)
    {
        KBEngine.Event.fireOut("set_HP", new object[] { this, old, getDefinedProperty("HP") });
    }
    public void set_HP_Max(object old)
    {
        KBEngine.Event.fireOut("set_HP_Max", new object[] { this, old, getDefinedProperty("HP_Max") });
    }
    public void set_MP_Max(object old)
    {
        KBEngine.Event.fireOut("set_MP_Max", new object[] { this, old, getDefinedProperty("MP_Max") });
    }
    public void set_Anger(object old)
    {
        // The event is named set_Rage even though it reports the Anger property, so listeners must
        // subscribe under set_Rage.
        KBEngine.Event.fireOut("set_Rage", new object[] { this, old, getDefinedProperty("Anger") });
    }

    
}
