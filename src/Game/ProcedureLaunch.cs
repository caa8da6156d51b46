/*
 * Starting procedure of the game's procedure state machine. It hides the loading image, sets the
 * UI default font, keeps the app running in the background and awake, and settles the display
 * language. It then picks the next procedure from the resource mode. Editor resource mode goes
 * straight to ProcedureInit. Package mode starts resource initialization and waits for
 * ResourceInitComplete, whose handler moves to ProcedureInit. Updatable mode hands over to
 * ProcedureUpdate.
 */
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Localization;
using GameFramework.Procedure;
using GameFramework.Resource;
using UnityEngine;
using UnityGameFramework.Runtime;
using FairyGUI;
namespace Game
{
    public class ProcedureLaunch : ProcedureBase
    {

        protected override void OnInit(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnInit(procedureOwner);
            // The object is found by its full hierarchy path, so renaming any object along that
            // path breaks this lookup.
            GameObject.Find("Game Framework/UI/LodingCanvas/Image").SetActive(false);
            // This FairyGUI setting is global and is shared by all UI created afterwards.
            UIConfig.defaultFont = "DFPHaiBaoW12-GB";
        }

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            GameEntry.GetComponent<BaseComponent>().RunInBackground = true;
            GameEntry.GetComponent<BaseComponent>().NeverSleep = true;
            // The language must be settled before the next procedure runs, because ProcedureUpdate
            // chooses its loading text from the localization language.
            InitLanguageSettings();

			XUtil.Init ();
            // Subscribing here, before InitResources runs in the Package branch, matters because
            // this handler is the only step that moves Package mode on to ProcedureInit.
            GameEntry.GetComponent<EventComponent>().Subscribe(EventId.ResourceInitComplete, OnResourceInitComplete);
            if (GameEntry.GetComponent<BaseComponent>().EditorResourceMode)
            {
                // 编辑器资源模式直接进入游戏流程
                ChangeState<ProcedureInit>(procedureOwner);
            }
            else
            {
                switch (GameEntry.GetComponent<ResourceComponent>().ResourceMode)
                {
                    // Unspecified mode does nothing, so no transition is started from this method.
                    case ResourceMode.Unspecified:
                        break;
                    case ResourceMode.Package:
                        GameEntry.GetComponent<ResourceComponent>().InitResources();
                        break;
                    case ResourceMode.Updatable:
                        ChangeState<ProcedureUpdate>(procedureOwner);
                        break;
                }
            }
            // This line runs on every path, even after a ChangeState call above, because
            // ChangeState does not end this method.
            Pause.isinit = true;
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            base.OnLeave(procedureOwner, isShutdown);
            // Removing the handler keeps a later ResourceInitComplete from forcing ProcedureInit
            // while another procedure is current.
            GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.ResourceInitComplete, OnResourceInitComplete);
        }

        protected override void OnDestroy(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnDestroy(procedureOwner);

        }

        private void OnResourceInitComplete(object sender, GameEventArgs e)
        {
            // Event handlers receive no procedureOwner, so the procedure FSM is fetched from
            // FsmComponent instead.
            ChangeState<ProcedureInit>(GameEntry.GetComponent<FsmComponent>().GetFsm<IProcedureManager>());
        }
        /// <summary>
        /// The language is chosen in this order: the editor language when one is set in editor
        /// resource mode, which leaves everything unchanged; otherwise the saved Setting.Language
        /// string; otherwise the localization component's current value. Any result other than
        /// English or ChineseSimplified becomes ChineseSimplified and is saved back, so a saved
        /// string that parses to any other language is overwritten on the next launch.
        /// </summary>
        private void InitLanguageSettings()
        {
            if (GameEntry.GetComponent<BaseComponent>().EditorResourceMode && GameEntry.GetComponent<BaseComponent>().EditorLanguage != Language.Unspecified)
            {
                // 编辑器资源模式直接使用 Inspector 上设置的语种
                return;
            }

            Language language = GameEntry.GetComponent<LocalizationComponent>().Language;
            string languageString = GameEntry.GetComponent<SettingComponent>().GetString("Setting.Language");
            if (!string.IsNullOrEmpty(languageString))
            {
                try
                {
                    // Enum.Parse throws when the string names no member, and the empty catch then
                    // keeps the value read from LocalizationComponent.
                    language = (Language)System.Enum.Parse(typeof(Language), languageString);
                }
                catch
                {
                }
            }
            if (language != Language.English && language != Language.ChineseSimplified)
            {
                language = Language.ChineseSimplified;
                GameEntry.GetComponent<SettingComponent>().SetString("Setting.Language", language.ToString());
                GameEntry.GetComponent<SettingComponent>().Save();
            }

            GameEntry.GetComponent<LocalizationComponent>().Language = language;
        }
    }
}
