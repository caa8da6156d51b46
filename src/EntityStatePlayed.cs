/*
 * Brings an entity into play, branching on the ePetState in m_Parms[0], so it must be entered
 * through ChangeStateByTstate with at least one argument. In the idle case it plays the Born
 * animation and effect. When that animation calls back, it sets the idle clip. For a pet on the
 * local player's side it also stores the pet's skill list and binds a rage controller to the
 * player's desk, and at battle index 0 it shows a localized countdown. An enemy pet fires an
 * OnEnemyPetChangeEventArgs event instead, and the owner's origin position is recorded last.
 */
using CALMENO;
using GameFramework.Fsm;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework;
using GameFramework.Localization;

public class EntityStatePlayed : EntityStateBase
{
    protected override void OnEnter(IFsm<EntityController> fsm)
    {
        base.OnEnter(fsm);
        // Outside ChangeStateByTstate m_Parms is null, so indexing it here throws. The first
        // parameter is cast to ePetState.
        switch ((ePetState)m_Parms[0])
        {
            case ePetState.eState_Idle:
                Avatar p = (Avatar)KBEngine.KBEngineApp.app.player();
                // The card is shown only when the local player's battle group equals the pet's.
                if (p != null&&p.getBattleGroups() == fsm.Owner.PetInfos.getBattleGroups())
                {
                    fsm.Owner.ShowCard();
                }
                    // This callback runs when PlayAnimation invokes it, not at state entry; p is
                    // the player captured before the animation started.
                    fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Born), 1.0f, false, (object[] obj) =>
                    {
                        IdleChangeTo(fsm);
 
                        if (p != null && p.getBattleGroups() == fsm.Owner.PetInfos.getBattleGroups())
                    {
                  
                        Avatar.petSkillLst = p.PetsList[(ulong)fsm.Owner.PetInfos.getDefinedProperty("PetSerial")].petSkillLst;

                        // The rage controller is bound once per owner. Group 1 takes desk01 and
                        // hides the matching child on desk02; any other group does the reverse.
                        if (fsm.Owner.Rage == null)
                        {

                            if (((Avatar)KBEngine.KBEngineApp.app.player()).getBattleGroups() == 1)
                            {
                                fsm.Owner.Rage = GameObject.Find("desk01").transform.GetChild(0).FindChild("gs_wj_shiban_1").gameObject.GetOrAddComponent<RageController>();
                                GameObject.Find("desk02").transform.GetChild(0).FindChild("gs_wj_shiban_1").GetChild(0).gameObject.SetActive(false);

                            }
                            else
                            {
                                fsm.Owner.Rage = GameObject.Find("desk02").transform.GetChild(0).FindChild("gs_wj_shiban_1").gameObject.GetOrAddComponent<RageController>();
                                GameObject.Find("desk01").transform.GetChild(0).FindChild("gs_wj_shiban_1").GetChild(0).gameObject.SetActive(false);

                            }
                            fsm.Owner.Rage.SetController(fsm.Owner);
                        }
                        // Only the pet at battle index 0 spawns the countdown. The prefab follows
                        // the current language, and languages other than Simplified Chinese and
                        // English show none.
                        if (fsm.Owner.PetInfos.getBattleIndex()==0)
                        {
                            string deskname = ((Avatar)KBEngine.KBEngineApp.app.player()).getBattleGroups() == 1 ? "desk01" : "desk02";
                            if (GameEntry.GetComponent<LocalizationComponent>().Language == Language.ChineseSimplified)
                            {
                                GameEntry.GetComponent<EntityComponent>().ShowEntity<CountDownEntity>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/UI/CountDown/CountDown.prefab", "Effect", GameObject.Find(deskname).transform.FindChild("gs_wj_shiban_02/CardGroup"));

                            }
                            else if (GameEntry.GetComponent<LocalizationComponent>().Language == Language.English)
                            {
                                GameEntry.GetComponent<EntityComponent>().ShowEntity<CountDownEntity>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/UI/CountDown/CountDown-en.prefab", "Effect", GameObject.Find(deskname).transform.FindChild("gs_wj_shiban_02/CardGroup"));
                            }
 
                        }
   

                    }
                        else if (p != null && p.getBattleGroups() != fsm.Owner.PetInfos.getBattleGroups())
                    {
                        GameEntry.GetComponent<EventComponent>().Fire(this, new OnEnemyPetChangeEventArgs(fsm.Owner.Entity.Id));



                    }
                        // Runs for every pet, including when p is null.
                        fsm.Owner.originpos = fsm.Owner.transform.position;


                    });

                fsm.Owner.ShowEffect(GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRaction>()
                    .GetDataRow(x => x.Name.Equals(CStateData.GetActionName(eActionState.Born))),eEffectType.None);
 
                   
                break;
            // Played needs no setup here.
            case ePetState.eState_Played:
                break;
            // Any other state only picks the idle clip, without the Born animation or effect.
            default:
                IdleChangeTo(fsm);
                break;
        }

    }

    private void IdleChangeTo(IFsm<EntityController> fsm)
    {
        // Uses the same 0.3 health threshold as ActionState; for example, 50/200 = 0.25 selects
        // Idle2.
        if ((float)fsm.Owner.PetInfos.getHP() /  (float)fsm.Owner.PetInfos.getHPMax() > 0.3f)
        {
            fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Idle), 1.0f, false, null, null);
        }
        else
        {
            fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Idle2), 1.0f, false, null, null);

        }
    }
}
