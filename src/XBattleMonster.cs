/*
 * Monster unit that adds nothing to the inherited battle-object behaviour.
 */
using UnityEngine;
using GameFramework.Fsm;
using UnityGameFramework.Runtime;
using CALMENO;
using DG.Tweening;

/// <summary>
/// 怪物简易类。
/// </summary>
public class XBattleMonster : XBattleObject
{
    public XBattleMonster()
    {
    }
}
