/*
 * Shows the login window and waits for the ProcedureMessageView event to switch to ProcedureMain.
 * OnEnter subscribes first, then loads the ui_common package and opens LoginWindow in its
 * callback.
 */
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using System;
using UnityGameFramework.Runtime;

public class ProcedureLogin : ProcedureBase
{
    protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
    {
        base.OnEnter(procedureOwner);
        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.ProcedureMessageView, OnEnterMain);

        GameEntry.GetComponent<FairyGUIComponent>().LoadPackages(new string[] { "ui_common"}, () => {
            GameEntry.GetComponent<FairyGUIComponent>().OpenUIForm<LoginWindow>(new string[] { "panel_login" }, "panel_login", "main", null);



        });
    }

    protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
    {
        base.OnLeave(procedureOwner, isShutdown);
        // Paired with the OnEnter subscription so the event no longer triggers a state change once
        // login is left.
        GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.ProcedureMessageView, OnEnterMain);
    }

    private void OnEnterMain(object sender, GameEventArgs e)
    {
        ChangeState<ProcedureMain>(GameEntry.GetComponent<FsmComponent>().GetFsm<IProcedureManager>());
    }


}
