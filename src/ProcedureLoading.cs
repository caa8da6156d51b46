/*
 * Loads the Loading scene through XUtil.LoadScene on entry and, from its completion callback,
 * changes the procedure FSM to ProcedureBattle; OnLeave only runs the base behavior.
 */
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;

public class ProcedureLoading : ProcedureBase
{
    public ProcedureLoading()
    {

    }

    protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
    {
        base.OnEnter(procedureOwner);
        XUtil.LoadScene("Assets/Assetslibrary/Scenes/Scenes/Loading.unity",true, () =>
        {
            ChangeState<ProcedureBattle>(GameEntry.GetComponent<FsmComponent>().GetFsm<IProcedureManager>());
        });
    }

    protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
    {
        base.OnLeave(procedureOwner, isShutdown);

    }

}
