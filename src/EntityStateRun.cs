/*
 * Run state for an entity controller: on entry it plays the Run clip and shows the effect from the
 * DRaction row whose Name matches the Run action name.
 */
using CALMENO;
using GameFramework.Fsm;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework;


public class EntityStateRun : EntityStateBase
{
    protected override void OnEnter(IFsm<EntityController> fsm)
    {
        base.OnEnter(fsm);

   
    
            fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Run), 1.0f, false, null, null);
        
  

        fsm.Owner.ShowEffect(GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRaction>()
            .GetDataRow(x => x.Name.Equals(CStateData.GetActionName(eActionState.Run))), eEffectType.None);
      
    }
}
