/*
 * Wraps a skill's server data and pairs it with its row in the magic data table, keeping the row
 * and its MP cost.
 */
using CALMENO;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

public class CombatPetSkill : TSkillInfos
{
    public DRmagic dr;
    public int skillConsume;
    public CombatPetSkill( System.Collections.Generic.Dictionary<string, object> infos ):base( infos )
    {
        // The base constructor has already run at this point, so the inherited skillID is set
        // before the row lookup uses it.
        dr = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRmagic>().GetDataRow(skillID);
        
        skillConsume = dr.MPCost;
    }
}
