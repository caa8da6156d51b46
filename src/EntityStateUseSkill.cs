/*
 * Skill-use entity state with no behaviour beyond EntityStateBase.
 */
using CALMENO;
using GameFramework.Fsm;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework;


public class EntityStateUseSkill : EntityStateBase
{

}
