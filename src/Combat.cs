/*
 * Turns server combat callbacks for this entity into KBEngine events, each carrying this entity
 * first so listeners can tell which combatant was affected.
 */
using UnityEngine;
using KBEngine;

public class Combat : CombatPropertys
{
    public Combat()
    {

    }
    //被收到攻击
    public void onRecvDamage(int attackID, int skillID, int damageType, int damage)
    {
        KBEngine.Event.fireOut("onRecvDamage", new object[] { this, attackID, skillID, damageType, damage });
    }

    public void onLossCardsByCount(int count)
    {
        KBEngine.Event.fireOut("onLossCardsByCount", new object[] { this, count });
    }

    //某技能打中了
    public void onSkillHit(int attackID, int skillID)
    {
        KBEngine.Event.fireOut("onSkillHit", new object[] { this, attackID, skillID });
    }

    //一次攻击miss
    public void onMiss(int skillID, int attackID)
    {
        // Only the entity is passed on; skillID and attackID are not forwarded.
        KBEngine.Event.fireOut("OnMiss", new object[] { this });
    }
}
