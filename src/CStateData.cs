/*
 * Maps action states to the lowercase clip names used for them. The static constructor fills a
 * private table once, and GetActionName looks names up by state.
 */
using System.Collections.Generic;
using CALMENO;
using KBEngine;

/// <summary>
/// 状态数据库
/// </summary>
public static class CStateData
{
    private static Dictionary<eActionState, string> ActionDict;

    static CStateData()
    {
        // Add throws on a repeated key, so each state may be listed only once here.
        ActionDict = new Dictionary<eActionState, string>();

        // None maps to the four-letter text "null", not to a null reference.
        ActionDict.Add(eActionState.None, "null");
        ActionDict.Add(eActionState.Idle, "idle");
        ActionDict.Add(eActionState.Attack1, "attack1");
        ActionDict.Add(eActionState.Attack2, "attack2");
        ActionDict.Add(eActionState.Attack3, "attack3");
        ActionDict.Add(eActionState.Attack4, "attack4");
        ActionDict.Add(eActionState.Born, "born");
        ActionDict.Add(eActionState.Death, "death");
        ActionDict.Add(eActionState.Defend, "defend");
        ActionDict.Add(eActionState.Dodge, "dodge");
        ActionDict.Add(eActionState.Faint, "faint");
        ActionDict.Add(eActionState.Hit, "hit");
        ActionDict.Add(eActionState.Idle2, "idle2");
        ActionDict.Add(eActionState.Magic, "magic");
        ActionDict.Add(eActionState.Repel, "repel");
        ActionDict.Add(eActionState.Run, "run");
        ActionDict.Add(eActionState.Skill_A, "skill_a");
        ActionDict.Add(eActionState.Skill_B, "skill_b");
        ActionDict.Add(eActionState.Skill_C, "skill_c");
        ActionDict.Add(eActionState.Stand, "stand");
        ActionDict.Add(eActionState.Stand2, "stand2");
    }

    /// <summary>
    /// A state that is not in the table returns null, not an empty string. On a miss, TryGetValue
    /// overwrites the out variable with its default, so the string.Empty start value is lost.
    /// </summary>
    public static string GetActionName(eActionState state)
    {
        string result = string.Empty;
        ActionDict.TryGetValue(state, out result);
        return result;
    }
}
