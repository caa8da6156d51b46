/*
 * Idle state for an entity controller: on entry it always plays the Idle clip at normal speed,
 * with no health-based choice.
 */
using CALMENO;
using GameFramework.Fsm;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework;


public class EntityIdleState : EntityStateBase
{
    protected override void OnEnter(IFsm<EntityController> fsm)
    {
        base.OnEnter(fsm);
    
                fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Idle), 1.0f, false, null, null);
        
 

    }
}
