/*
 * Keeps the entity's skills keyed by serial. sendSkillInfoList rebuilds the table, and the add,
 * remove and update callbacks adjust it and fire events for the interface. Add and state requests
 * go to the cell part of the entity.
 */
using System;
using System.Collections.Generic;
using KBEngine;
public class SkillManager: ItemManager
{
    //技能列表
    protected Dictionary<UInt64, TSkillInfos> m_SkillsLst = new Dictionary<ulong, TSkillInfos>();
    public Dictionary<UInt64, TSkillInfos> SkillList
    {
        get { return m_SkillsLst; }
    }

    #region 技能相关
    public void sendSkillInfoList(Dictionary<string, Object> infos)
    {
        m_SkillsLst.Clear();
        var values = (List<Object>)infos["values"];
        for (int i = 0; i < values.Count; i++)
        {
            var skill = new TSkillInfos((Dictionary<string, Object>)values[i]);
            m_SkillsLst.Add(skill.serial, skill);
        }
    }


    public void onAddSkill(object infos, int source)
    {
        var skill = new TSkillInfos((Dictionary<string, Object>)infos);
        // A repeated serial throws here, before any of the events below fire.
        m_SkillsLst.Add(skill.serial, skill);
        Event.fireOut("onAddSkill", skill, source);

        Event.fireOut("OnSkillListUpdate");
        Event.fireOut("OnSetSkillFail");
    }

    public void onRemoveSkill(UInt64 skillSerial)
    {
        if (m_SkillsLst.ContainsKey(skillSerial))
        {
            m_SkillsLst.Remove(skillSerial);
        }
    }

    public void onUpdateSkill(object infos)
    {
        var skill = new TSkillInfos((Dictionary<string, Object>)infos);
        if (m_SkillsLst.ContainsKey(skill.serial))
        {
            // The level is compared before the entry is replaced, so OnSkillLevelUp fires only
            // when the level actually differs, for example going from 2 to 3.
            if(m_SkillsLst[skill.serial].skillLevel != skill.skillLevel)
            {
                Event.fireOut("OnSkillLevelUp", skill);
            }
            m_SkillsLst[skill.serial] = skill;
        }
        Event.fireOut("OnSkillUpdate", skill.serial);
    }


    public void reqAddSkill(int skillID, int level)
    {
        cellCall("addSkill", skillID, level, 0);
    }

    public void setSkillState(UInt64 skill, bool IsNew)
    {
        // The flag is sent as 1 for a new skill and 0 otherwise.
        cellCall("setSkillState", skill, IsNew==false?0:1);
    }
    #endregion
}
