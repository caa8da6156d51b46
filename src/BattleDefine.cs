/*
 * Packs and unpacks a battle slot, meaning a group plus a position, and holds fixed scene
 * coordinates and facing angles for each group's standby slots and fight spots. XBattlePosition
 * can only be built through Create, which returns null for a group outside eLeft..eRight or a
 * position outside 0..BATTLE_POS_COUNT-1. The standby lookups fall back to Vector3.zero for slots
 * that have no entry.
 */
using System;
using System.Collections.Generic;
using UnityGameFramework.Runtime;
using System.Linq;
using UnityEngine;

public class XBattleDefine
{
    /// <summary>
    /// The number of positions per group, and the upper bound used by IsValid.
    /// </summary>
    public static readonly int BATTLE_POS_COUNT = 10;
}

public class XBattlePosition
{
    private XBattlePosition (EBattleGroupType e, uint pos)
    {
        Group = e;
        Position = pos;
    }

    public EBattleGroupType Group { get; private set; }
    public uint Position { get; private set; }

    //最高位放阵营 低5位放位置
    public uint ToUInt()
    {
        // The group goes above bit 5 and the position into the low five bits. For example, a group
        // with enum value 1 and position 3 gives 32|3 = 35.
        return (uint)Group << 5 | Position;
    }
    public static bool IsValid(EBattleGroupType e,uint pos)
    {
        // Relies on the enum order: valid groups are those between eLeft and eRight inclusive.
        if (e < EBattleGroupType.eLeft || e > EBattleGroupType.eRight)
        {
            return false;
        }
        if (pos < 0 || pos >= XBattleDefine.BATTLE_POS_COUNT)
        {
            return false;
        }
        return true;
    }
    public override string ToString()
    {
        return string.Format("BattlePosition {0}-{1}", Group, Position);
    }
    public static XBattlePosition Create(EBattleGroupType e,uint pos)
    {
        if (IsValid(e, pos))
        {
            return new XBattlePosition(e,pos);
        }
        return null;
    }

    /// <summary>
    /// The inverse of ToUInt. 35 &gt;&gt; 5 gives group 1 and 35 &amp; 31 gives position 3, and the
    /// result is then validated by the other Create.
    /// </summary>
    public static XBattlePosition Create(uint netPos)
    {
        return Create((EBattleGroupType)(netPos >> 5), netPos & 31);
    }
}

public static class BattleGlobal
{
    /// <summary>
    /// Standby coordinates per group, indexed by Position.
    /// </summary>
    static Dictionary<EBattleGroupType, List<Vector3>> s_StandbyPos = new Dictionary<EBattleGroupType, List<Vector3>>();
    static Dictionary<EBattleGroupType, List<Vector3>> s_StandbyOrientation = new Dictionary<EBattleGroupType, List<Vector3>>();
    public static Vector3 s_lFightPos = new Vector3(-0.89f, 0, 8.34f);

    public static Vector3 s_rFightPos = new Vector3(2.56f, 0, 6.32f);

    public static Vector3 s_lOrientation = new Vector3(0, 121, 0);

    public static Vector3 s_rOrientation = new Vector3(0, 299, 0);

    /// <summary>
    /// Only two slots per group get entries, so positions 2 and up fall back to zero.
    /// </summary>
    static BattleGlobal()
    {
        s_StandbyPos.Add(EBattleGroupType.eLeft,new List<Vector3>
        { new Vector3(-1.64f, 0, 12.04f)
        ,new Vector3(-0.87f, 0, 12.51f) });
        s_StandbyPos.Add(EBattleGroupType.eRight, new List<Vector3>
        { new Vector3(3.77f, 0, 2.58f)
        ,new Vector3(3.17f, 0, 2.11f)});

        s_StandbyOrientation.Add(EBattleGroupType.eLeft, new List<Vector3>
        { new Vector3(0, 159, 0)
        ,new Vector3(0, 179, 0)});
        s_StandbyOrientation.Add(EBattleGroupType.eRight, new List<Vector3>
        { new Vector3(0, 337, 0)
        ,new Vector3(0, 343, 0)});
    }

    /// <summary>
    /// Returns Vector3.zero when the group has no list or the position is past the end of it.
    /// </summary>
    public static Vector3 GetStandbyDir(XBattlePosition pos)
    {
        if (s_StandbyOrientation.ContainsKey(pos.Group))
        {
            if (pos.Position >= 0 && pos.Position < s_StandbyOrientation[pos.Group].Count)
            {
                return s_StandbyOrientation[pos.Group][(int)pos.Position];
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Uses the same lookup and fallback as GetStandbyDir, but reads coordinates.
    /// </summary>
    public static Vector3 GetStandbyPos(XBattlePosition pos)
    {
        if (s_StandbyPos.ContainsKey(pos.Group))
        {
            if (pos.Position >= 0 && pos.Position < s_StandbyPos[pos.Group].Count)
            {
                return s_StandbyPos[pos.Group][(int)pos.Position];
            }
        }

        return Vector3.zero;
    }
}
