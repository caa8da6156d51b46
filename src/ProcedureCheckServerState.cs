/*
 * Checks a server status text before login and moves the procedure FSM on only when the server is
 * open and its version matches this client. OnEnter starts CheckServerStateVersion on the
 * CoroutineComponent, so the state waits there until the download finishes. The text must hold
 * exactly two fields split by ';': a state flag, where only "1" means open, and a version compared
 * with currentVersion. Each failure shows a localized tip in Simplified Chinese or English, shows
 * nothing for other languages, and stops the coroutine without changing state.
 */
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using System.Collections;
using UnityEngine;
using UnityGameFramework.Runtime;

public class ProcedureCheckServerState : ProcedureBase
{
    /// <summary>
    /// Compared ordinally with the second field: "1;1.0.0" passes, while "1;1.0.1" or a value with
    /// a trailing newline asks for an update.
    /// </summary>
    readonly string currentVersion = "1.0.0";

    public ProcedureCheckServerState ()
    {

    }
    protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
    {
        base.OnEnter(procedureOwner);
        GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(CheckServerStateVersion());
    }

    IEnumerator CheckServerStateVersion()
    {
        WWW www = new WWW("http://203.0.113.10:85/game/ServerState.txt");
        // Yielding the request suspends the coroutine until the download finishes or fails.
        yield return www;

        // 连接是否失败
        if (!string.IsNullOrEmpty(www.error))
        {
            // A connection error is reported the same way as maintenance, and the loading view is
            // hidden before the tip is shown.
            www.Dispose();
            loading._loading.gameObject.SetActive(false);
            if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.ChineseSimplified)
            {
                Tip.tip.showtip("服务器维护中", string.Empty, -1);
            }
            else if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.English)
            {
                Tip.tip.showtip("Server is under maintenance", string.Empty, -1);
            }
            
            yield break;
        }

        string txt = www.text;
        www.Dispose();

        // Any count but two is treated as an outdated client: a trailing ';' gives three parts and
        // a missing ';' gives one.
        string[] states = txt.Split(';');
        if (states.Length != 2)
        {
            if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.ChineseSimplified)
            {
                Tip.tip.showtip("需要更新版本！", string.Empty, -1);
            }
            else if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.English)
            {
                Tip.tip.showtip("Need Update!", string.Empty, -1);
            }
            yield break;
        }

        if (states[0].Equals("1"))
        {


            if (states[1].Equals(currentVersion))
            {
                ChangeState<ProcedureLogin>(GameEntry.GetComponent<FsmComponent>().GetFsm<IProcedureManager>());
          

            }
            else
            {
                if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.ChineseSimplified)
                {
                    Tip.tip.showtip("需要更新版本！", string.Empty, -1);
                }
                else if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.English)
                {
                    Tip.tip.showtip("Need Update!", string.Empty, -1);
                }
                yield break;
            }
        }
        else
        {
            loading._loading.gameObject.SetActive(false);
            if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.ChineseSimplified)
            {
                Tip.tip.showtip("服务器维护中", string.Empty, -1);
            }
            else if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.English)
            {
                Tip.tip.showtip("Server is under maintenance", string.Empty, -1);
            }
            yield break;
        }
        // Reached only after the switch to ProcedureLogin, since every other branch ends with
        // yield break; the camera color is set one frame later.
        yield return 0;
        Camera.main.backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
    }





    protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
    {
        base.OnLeave(procedureOwner, isShutdown);

    }
}
