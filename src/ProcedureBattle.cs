/*
 * Runs the battle stage of a procedure state machine. On entry it subscribes to battle events,
 * places the hero by battle group and loads the battle scene; the load callback then sets up UI
 * packages, the enemy entity, battle input, an optional Block on the main camera and the guide or
 * question board. When the battle ends it shows a win or lose panel, and a later event can raise a
 * nod-or-shake prompt answered by click or by two coroutines watching the main camera's pitch and
 * yaw. Leaving goes to ProcedureMain or ProcedureLoading, and OnLeave carries a few data nodes
 * across a Clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using GameFramework;
using GameFramework.DataNode;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Localization;
using GameFramework.Procedure;
using GameFramework.Resource;
using KBEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public class ProcedureBattle : ProcedureBase
{
    /// <summary>
    /// Battle input component, set only in the scene-load callback; OnBattleEnd, the prompt answers
    /// and OnLeave all use it.
    /// </summary>
    private ControllerInput_Battle input;
    private Block block;

    /// <summary>
    /// True once the result panel is dismissed, or at battle end when input is missing or inactive;
    /// fin waits on it and the Alpha4 key in OnUpdate needs it.
    /// </summary>
    private bool afterbattle;

    /// <summary>
    /// Result panel made by OnBattleEnd; getclick disposes its ui and showNodOrShake parents the
    /// prompt to it, so both rely on OnBattleEnd having run.
    /// </summary>
    private UIPanel panel;
    /// <summary>
    /// Entity id of the open nod/shake prompt, 0 when none; nodOrShake and Addlistener both test
    /// against it.
    /// </summary>
    private int uiid;
    private int enemyid;

    private Avatar player;

    /// <summary>
    /// Object put under the camera after a yes or a nod; destroyed in OnLeave.
    /// </summary>
    private GameObject matching;

    protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
    {
        base.OnEnter(procedureOwner);
        // Read once here; the scene-load callback below also uses this reference.
        player = KBEngineApp.app.player() as Avatar;

        // Each Subscribe is matched by an Unsubscribe of the same handler in OnLeave, so any
        // handler added here must also be removed there.
        GameEntry.GetComponent<EventComponent>().Subscribe(UnityGameFramework.Runtime.EventId.ClickMainCombatid,
            OnEnterMain);
        GameEntry.GetComponent<EventComponent>().Subscribe(UnityGameFramework.Runtime.EventId.OnClickbattleend,
            getclick);
        GameEntry.GetComponent<EventComponent>().Subscribe(UnityGameFramework.Runtime.EventId.EndBattle, OnBattleEnd);
        GameEntry.GetComponent<EventComponent>().Subscribe(UnityGameFramework.Runtime.EventId.EnterBattle, OnEnterBattle);
        GameEntry.GetComponent<EventComponent>().Subscribe(UnityGameFramework.Runtime.EventId.ClickBattleUI, nodOrShake);
        GameEntry.GetComponent<EventComponent>().Subscribe(UnityGameFramework.Runtime.EventId.ShowEntitySuccess, Addlistener);

        GameObject hero = UnityEngine.GameObject.Find("Player");
        // Without a "Player" object, entry stops here: the events are subscribed but no scene is
        // loaded.
        if (null == hero)
        {
            return;
        }

        // Group 1 uses BattlePositions[1] and a yaw of -115 degrees, other groups index 2 and 65
        // degrees; the two yaws differ by 180, so the sides face each other.
        if (player.getBattleGroups() == 1)
        {
            hero.transform.localPosition = player.BattlePositions[1];
            hero.transform.rotation = new Quaternion();
            hero.transform.Rotate(Vector3.up * (-115));
        }
        else
        {
            hero.transform.localPosition = player.BattlePositions[2];
            hero.transform.rotation = new Quaternion();
            hero.transform.Rotate(Vector3.up * 65);
        }

        // Everything below runs only after the scene has loaded, so input, block and enemyid stay
        // unset until then.
        XUtil.LoadScene("Assets/Assetslibrary/Scenes/Scenes/00001.unity", true, () =>
        {
            GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.battle_ready);
            // Each package is added only if not already loaded; OnLeave removes the same three.
            if (UIPackage.GetByName("Head") == null)
            {
                UIPackage.AddPackage("UI/Head");
            }

            if (UIPackage.GetByName("win") == null)
            {
                UIPackage.AddPackage("UI/win");
            }

            if (UIPackage.GetByName("Config") == null)
            {
                UIPackage.AddPackage("UI/Config");
            }

            // Head, win and lose items are bound to these component classes so panels built from
            // them use them.
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("Head", "Head"), typeof(HeadComponent));
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("win", "win"), typeof(SummaryComponent));
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("win", "lose"), typeof(SummaryComponent));
            // Hides gs_wj_cost_00 under the desk that OnBattleEnd does not pick for this group:
            // group 1 hides desk02's, any other group desk01's.
            if (player.getBattleGroups() != 1)
            {
                UnityEngine.GameObject.Find("desk01").transform.GetChild(0).FindChild("gs_wj_cost_00").gameObject.SetActive(false);
             }
            else
            {
                UnityEngine.GameObject.Find("desk02").transform.GetChild(0).FindChild("gs_wj_cost_00").gameObject.SetActive(false);
            }

            GameEntry.GetComponent<_WorldEvent>().enterSpace = true;
            GameEntry.GetComponent<_WorldEvent>().createEntity();

            // The id is kept so OnBattleEnd can hide this enemy entity.
            enemyid = LocalEntityId.instence.GetNextLocalEntityId();
            GameEntry.GetComponent<EntityComponent>().ShowEntity<EnemyEntity>(enemyid,
                "Assets/Actor_Ani_Manifestation/Preabs/actor_boy.prefab",
                "Pet");


            // The input sits on child 1 of the hero's child 1; GetOrAdd reuses a component already
            // there.
            input = UnityExtension.GetOrAddComponent<ControllerInput_Battle>(hero.transform.GetChild(1).GetChild(1)
                .gameObject);

            // Whether a Block exists decides if OnEnterMain and OnEnterBattle wait in fin or
            // change state at once.
            block = Camera.main.GetComponent<Block>();
            if (block != null)
            {
                block.Open();
            }

            // The two groups get mirrored placements: x and z are negated for the other side.
            UnityEngine.Transform guide = UnityEngine.GameObject.Find("Guide").transform;
            UnityEngine.Transform question = UnityEngine.GameObject.Find("Question").transform;
            if (player.getBattleGroups() == 1)
            {
                guide.position = new Vector3(2.4f, 1.1f, 1.2f);
                guide.rotation = Quaternion.Euler(Vector3.down * 110);
                question.position = new Vector3(3, 1, 0);
                question.rotation = Quaternion.Euler(Vector3.up * 30);
            }
            else
            {
                guide.position = new Vector3(-2.4f, 1.1f, -1.2f);
                guide.rotation = Quaternion.Euler(Vector3.up * 70);
                question.position = new Vector3(-3, 1, 0);
                question.rotation = Quaternion.Euler(Vector3.down * 150);
            }

            // Only the existence of a "Guide" node matters: with it the guide board opens and the
            // question is hidden, otherwise the reverse.
            IDataNode node = GameEntry.GetComponent<DataNodeComponent>().GetNode("Guide");
            if (node != null)
            {
                guide.GetComponent<Board>().TweenOpen(5);
                question.gameObject.SetActive(false);
                // With 8 or fewer guides recorded, setNewGuides(6) is called.
                if (player.Guides.Count <= 8)
                {
                    player.setNewGuides(6);
                }
            }
            else
            {
                guide.gameObject.SetActive(false);
                question.gameObject.SetActive(true);
            }

            GameEntry.GetComponent<SoundResourceComponent>().PlayBackgroundSound(BackgoundMusic.Battle);
        });
    }

    protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
    {
        base.OnLeave(procedureOwner, isShutdown);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(UnityGameFramework.Runtime.EventId.ClickMainCombatid,
            OnEnterMain);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(UnityGameFramework.Runtime.EventId.OnClickbattleend,
            getclick);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(UnityGameFramework.Runtime.EventId.EndBattle, OnBattleEnd);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(UnityGameFramework.Runtime.EventId.EnterBattle, OnEnterBattle);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(UnityGameFramework.Runtime.EventId.ClickBattleUI, nodOrShake);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(UnityGameFramework.Runtime.EventId.ShowEntitySuccess,
            Addlistener);
        // The input component was added in OnEnter, so it is removed on every leave.
        UnityEngine.Object.Destroy(input);

        // These values are read before Clear below wipes the data tree; scorenode is used without
        // a null check, so a totalscore node is expected to exist.
        IDataNode scorenode = GameEntry.GetComponent<DataNodeComponent>().GetNode("totalscore");
        ulong battlekey =
            GameEntry.GetComponent<DataNodeComponent>().GetData<VarULong>("BattleMode");
        int totalscore =
            GameEntry.GetComponent<DataNodeComponent>().GetData<VarInt>("totalscore");
        int score =
            GameEntry.GetComponent<DataNodeComponent>().GetData<VarInt>("score");

        IDataNode node = GameEntry.GetComponent<DataNodeComponent>().GetNode("battled");
        // A missing node counts as not battled.
        bool battled = node != null && node.GetData<VarBool>().Value;
        GameEntry.GetComponent<DataNodeComponent>().Clear();
        GameEntry.GetComponent<DataNodeComponent>().SetData<VarBool>("battled", battled);

        // The sum goes into the old node object and is then written under its name into the
        // cleared tree; e.g. totalscore 40 and score 15 leave 55.
        scorenode.SetData<VarInt>(totalscore + score);
        GameEntry.GetComponent<DataNodeComponent>().SetData<VarInt>(scorenode.Name, scorenode.GetData<VarInt>());
        GameEntry.GetComponent<DataNodeComponent>().SetData<VarULong>("BattleMode", battlekey);


        // Reset so fin waits again in the next battle.
        afterbattle = false;
        // A nod/shake prompt still up is given up with the battle: its detectors stop and the next
        // battle may show its own.
        if (uiid != 0)
        {
            GameEntry.GetComponent<CoroutineComponent>().StopCoroutine(m_nod);
            GameEntry.GetComponent<CoroutineComponent>().StopCoroutine(m_shake);
            uiid = 0;
        }
        // The three packages added in the load callback are removed again.
        if (UIPackage.GetByName("Head") != null)
        {
            UIPackage.RemovePackage("UI/Head");
        }

        if (UIPackage.GetByName("win") != null)
        {
            UIPackage.RemovePackage("UI/win");
        }

        if (UIPackage.GetByName("Config") != null)
        {
            UIPackage.RemovePackage("UI/Config");
        }

        if (matching != null)
        {
            UnityEngine.Object.Destroy(matching);
        }
    }

    /// <summary>
    /// Goes to ProcedureMain; with a Block it runs through fin, which waits for afterbattle and the
    /// Block close time, otherwise it hides all entities and changes state at once.
    /// </summary>
    private void OnEnterMain(object sender, GameEventArgs e)
    {
        if (block != null)
        {
            GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(fin<ProcedureMain>());
        }
        else
        {
            GameEntry.GetComponent<EntityComponent>().HideAllEntities();
            ChangeState<ProcedureMain>(GameEntry.GetComponent<FsmComponent>().GetFsm<IProcedureManager>());
        }
    }

    /// <summary>
    /// Shows the battle result on this group's own desk: group 1 uses desk01, other groups desk02.
    /// </summary>
    private void OnBattleEnd(System.Object sender, GameEventArgs e)
    {
        GameEntry.GetComponent<SoundResourceComponent>().PlayBackgroundSound(BackgoundMusic.Slience);
        EndBattleEventArgs endbattle = e as EndBattleEventArgs;

        GameObject gameObject;
        if (((Avatar)KBEngineApp.app.player()).getBattleGroups() == 1)
        {
             gameObject = UnityEngine.GameObject.Find("desk01").transform.GetChild(0).FindChild("CardGroup")
                .FindChild("summary").gameObject;
        }
        else
        {
             gameObject = UnityEngine.GameObject.Find("desk02").transform.GetChild(0).FindChild("CardGroup")
                .FindChild("summary").gameObject;
        }


        // A new UIPanel is added on each call; the iswin flag picks the win or lose component of
        // the win package and the matching sound.
        panel = gameObject.AddComponent<UIPanel>();
        panel.packageName = "win";
        if (endbattle.iswin)
        {
            panel.componentName = "win";
            GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.victory);
        }
        else
        {
            panel.componentName = "lose";
            GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.defeat);
        }

        // With active input, changestate is called and afterbattle waits for getclick; otherwise
        // afterbattle turns true now so fin is not blocked.
        if (input != null && input.gameObject.activeSelf)
        {
            input.changestate();
        }
        else
        {
            afterbattle = true;
        }

        // The enemy is hidden by the id stored on entry and enemyid goes back to 0.
        GameEntry.GetComponent<CardResourceComponent>().RecycleEffects();
        GameEntry.GetComponent<EntityComponent>().HideEntity(enemyid);
        enemyid = 0;
    }

    /// <summary>
    /// Polls once per frame until afterbattle is true, waits as many seconds as Block.Close
    /// returns, hides all entities and then changes state to T.
    /// </summary>
    private IEnumerator fin<T>() where T : ProcedureBase
    {
        while (!afterbattle) yield return 0;
        yield return new UnityEngine.WaitForSeconds(block.Close());
        GameEntry.GetComponent<EntityComponent>().HideAllEntities();

        ChangeState<T>(GameEntry.GetComponent<FsmComponent>().GetFsm<IProcedureManager>());
    }

    /// <summary>
    /// Ignored while a prompt is already open, so only one prompt exists at a time.
    /// </summary>
    void nodOrShake(System.Object sender, GameEventArgs arg)
    {
        if (uiid == 0)
        {
            showNodOrShake();
        }
    }

    /// <summary>
    /// Dismisses the result panel: setting afterbattle lets a waiting fin go on, and the panel's ui
    /// is disposed.
    /// </summary>
    void getclick(System.Object sender, GameEventArgs e){
        afterbattle = true;
        panel.ui.Dispose();
        GameEntry.GetComponent<TaskHandleComponent>().Iterate();
    }

    /// <summary>
    /// Gives the prompt's UI_NO and UI_YES children click handlers.
    /// </summary>
    void Addlistener(System.Object sender, GameEventArgs eee)
    {
        UnityGameFramework.Runtime.ShowEntitySuccessEventArgs e =
            eee as UnityGameFramework.Runtime.ShowEntitySuccessEventArgs;
        // ShowEntitySuccess fires for every entity shown, so only the prompt created by showNodOrShake
        // gets the click handlers.
        if (e.Entity.Id != uiid)
        {
            return;
        }

        EventTrigger trigger_no =UnityExtension.GetOrAddComponent<EventTrigger>(e.Entity.transform.Find("UI_NO").gameObject);
        EventTrigger trigger_yes =UnityExtension.GetOrAddComponent<EventTrigger>(e.Entity.transform.Find("UI_YES").gameObject);

        // The trigger lists are replaced, not appended to, so a reused component keeps only these
        // entries.
        trigger_no.triggers = new List<EventTrigger.Entry>();
        trigger_yes.triggers = new List<EventTrigger.Entry>();

        // One PointerClick entry per button, wired to click__no and click__yes.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(click__no);
        trigger_no.triggers.Add(entry);

        EventTrigger.Entry entry1 = new EventTrigger.Entry();
        entry1.eventID = EventTriggerType.PointerClick;
        entry1.callback = new EventTrigger.TriggerEvent();
        entry1.callback.AddListener(click__yes);
        trigger_yes.triggers.Add(entry1);
    }

    /// <summary>
    /// Shows the prompt entity under the result panel, choosing the prefab by language, and starts
    /// both head-gesture detectors.
    /// </summary>
    public void showNodOrShake()
    {
        uiid = LocalEntityId.instence.GetNextLocalEntityId();
        if (GameEntry.GetComponent<LocalizationComponent>().Language == Language.ChineseSimplified)
        {
            GameEntry.GetComponent<EntityComponent>().ShowEntity<NodUI>(uiid, "Assets/Model/UI/NodOrShake.prefab",
                "Effect", panel.gameObject);

        }
        else if (GameEntry.GetComponent<LocalizationComponent>().Language == Language.English)
        {
            GameEntry.GetComponent<EntityComponent>().ShowEntity<NodUI>(uiid, "Assets/Model/UI/NodOrShake-en.prefab",
                "Effect", panel.gameObject);

        }
     

        
        // The iterators are stored in fields so either detector, either click handler and OnLeave
        // can stop the other.
        m_nod = nod();
        m_shake = shake();
        GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(m_nod);
        GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(m_shake);
    }

    private IEnumerator m_nod;
    private IEnumerator m_shake;

    /// <summary>
    /// Detects a nod from the main camera's pitch over a sliding window of 10 frames.
    /// </summary>
    IEnumerator nod()
    {
        Transform head = Camera.main.transform;
        List<float> x = new List<float>();
        while (true)
        {
            // The check starts once 10 samples exist; afterwards the oldest sample is dropped and
            // a new one added each frame.
            if (x.Count >= 10)
            {
                float max = x[0];
                float min = x[0];
                foreach (float one in x)
                {
                    if (one > max)
                    {
                        max = one;
                    }

                    if (one < min)
                    {
                        min = one;
                    }
                }

                // A nod needs more than 20 degrees of range with the lowest pitch before the
                // highest (IndexOf takes the first match); e.g. -5 at index 0 and 16 at index 5
                // give a range of 21 and count.
                if (max - min > 20 && x.IndexOf(min) < x.IndexOf(max))
                {
                    ((Avatar)KBEngineApp.app.player()).reqJoinMatchs(
                        GameEntry.GetComponent<DataNodeComponent>().GetData<VarULong>("BattleMode"));
                    ((NodUI)GameEntry.GetComponent<EntityComponent>().GetEntity(uiid).Logic).YES();
                    input.endinput();
                    uiid = 0;
                    // Same result as click__yes: the match request, the YES call, input ended and
                    // the matching object made by language.
                    GameObject obj = null;
                    if (GameEntry.GetComponent<LocalizationComponent>().Language == Language.ChineseSimplified)
                    {
                        obj = Resources.Load<GameObject>("matching");
                    }
                    else if (GameEntry.GetComponent<LocalizationComponent>().Language == Language.English)
                    {
                        obj = Resources.Load<GameObject>("matching-en");
                  }
                    matching = UnityEngine.Object.Instantiate(obj, Camera.main.transform);
                    break;
                }

                x.RemoveAt(0);
                float angle = head.eulerAngles.x;
                // eulerAngles.x lies in 0..360; values above 180 become negative, so 350 is stored
                // as -10 and the range test does not jump at the wrap.
                x.Add(angle > 180 ? angle - 360 : angle);
            }
            else
            {
                float angle = head.eulerAngles.x;
                x.Add(angle > 180 ? angle - 360 : angle);
            }

            yield return 0;
        }
    
        // Reached only after a nod, so the shake detector stops.
        GameEntry.GetComponent<CoroutineComponent>().StopCoroutine(m_shake);
    }

    /// <summary>
    /// Detects a head shake from the main camera's yaw over a sliding window of 30 frames.
    /// </summary>
    IEnumerator shake()
    {
        Transform head = Camera.main.transform;
        List<float> y = new List<float>();
        List<float> cz = new List<float>();
        while (true)
        {
            if (y.Count >= 30)
            {
                // zn holds the 29 frame-to-frame yaw changes.
                float[] zn = new float[y.Count - 1];

                for (int i = 0; i < y.Count - 1; i++)
                {
                    float a = System.Math.Max(y[i], y[i + 1]);
                    float b = System.Math.Min(y[i], y[i + 1]);
                    // A step crossing 0/360, with one value in (270,360] and the other in [0,90),
                    // is unwrapped: 355 to 5 gives 5+360-355 = 10, and 5 to 355 gives 355-360-5 =
                    // -10.
                    if (a <= 360 && a > 270 && b >= 0 && b < 90)
                    {
                        if (y[i] > y[i + 1])
                        {
                            zn[i] = y[i + 1] + 360 - y[i];
                        }
                        else
                        {
                            zn[i] = y[i + 1] - 360 - y[i];
                        }
                    }
                    else
                    {
                        zn[i] = y[i + 1] - y[i];
                    }
                }

                // Consecutive changes of the same sign are summed into runs stored in cz; zero
                // changes neither add nor break a run.
                bool b1 = zn[0] > 0 ? true : false;
                float cz1 = 0;
                for (int i = 0; i < zn.Length; i++)
                {
                    if (zn[i] > 0)
                    {
                        if (b1 == true)
                        {
                            cz1 = cz1 + zn[i];
                        }
                        else
                        {
                            cz.Add(cz1);
                            cz1 = zn[i];
                        }

                        b1 = true;
                    }
                    else if (zn[i] < 0)
                    {
                        if (b1 == false)
                        {
                            cz1 = cz1 + zn[i];
                        }
                        else
                        {
                            cz.Add(cz1);
                            cz1 = zn[i];
                        }

                        b1 = false;
                    }
                }

                cz.Add(cz1);

                // After sorting, a shake needs some run turning more than 20 degrees one way and
                // some run more than 20 the other; e.g. runs +25 and -22 sort to -22 and 25 and
                // count.
                cz.Sort();
                if (cz[0] < -20 && cz[cz.Count - 1] > 20)
                {   
                    ((Avatar)KBEngineApp.app.player()).leaveSpaceDuplicate();
                    ((NodUI)GameEntry.GetComponent<EntityComponent>().GetEntity(uiid).Logic).NO();
                    uiid = 0;
                    input.endinput();
                    break;
                }

                // cz lives outside the loop, so it is cleared before the next frame's runs.
                cz.Clear();
                y.RemoveAt(0);
                y.Add(head.eulerAngles.y);
            }
            else
            {
                y.Add(head.eulerAngles.y);
            }

            yield return 0;
        }
        // Reached only after a shake, so the nod detector stops.
        GameEntry.GetComponent<CoroutineComponent>().StopCoroutine(m_nod);
    }

    /// <summary>
    /// Goes to ProcedureLoading, with the same Block-dependent choice between fin and an immediate
    /// change as OnEnterMain.
    /// </summary>
    private void OnEnterBattle(System.Object sender, GameEventArgs e)
    {
        GameEntry.GetComponent<SoundResourceComponent>().PlayBackgroundSound(BackgoundMusic.Slience);
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.player_match);
        if (block != null)
        {
            GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(fin<ProcedureLoading>());
        }
        else
        {
            GameEntry.GetComponent<EntityComponent>().HideAllEntities();

            ChangeState<ProcedureLoading>(GameEntry.GetComponent<FsmComponent>().GetFsm<IProcedureManager>());
        }
    }

    /// <summary>
    /// Answers the prompt with no by click; both detectors are still running, so both are stopped.
    /// </summary>
    private void click__no(BaseEventData eventData)
    {

        ((Avatar)KBEngineApp.app.player()).leaveSpaceDuplicate();
        ((NodUI)GameEntry.GetComponent<EntityComponent>().GetEntity(uiid).Logic).NO();
        uiid = 0;
        input.endinput();
        GameEntry.GetComponent<CoroutineComponent>().StopCoroutine(m_nod);
        GameEntry.GetComponent<CoroutineComponent>().StopCoroutine(m_shake);
    }

    /// <summary>
    /// Answers yes by click: requests a match in the stored BattleMode, shows the matching object
    /// and stops both detectors.
    /// </summary>
    private void click__yes(BaseEventData eventData)
    {
        ((Avatar)KBEngineApp.app.player())
            .reqJoinMatchs(GameEntry.GetComponent<DataNodeComponent>().GetData<VarULong>("BattleMode"));
        ((NodUI)GameEntry.GetComponent<EntityComponent>().GetEntity(uiid).Logic).YES();
        input.endinput();
        uiid = 0;
        GameObject obj = null;
        if (GameEntry.GetComponent<LocalizationComponent>().Language == Language.ChineseSimplified)
        {
            obj = Resources.Load<GameObject>("matching");
        }
        else if (GameEntry.GetComponent<LocalizationComponent>().Language == Language.English)
        {
            obj = Resources.Load<GameObject>("matching-en");
        }
      
        matching = UnityEngine.Object.Instantiate(obj, Camera.main.transform);

        GameEntry.GetComponent<CoroutineComponent>().StopCoroutine(m_nod);
        GameEntry.GetComponent<CoroutineComponent>().StopCoroutine(m_shake);
    }
    protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner,
        float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            // Keys Z, X, C, V, B, N, M and Comma map to skill indexes 0 to 7; only the first
            // pressed key in this chain counts in a frame.
            int val = -1;
            if (Input.GetKeyDown(KeyCode.Z))
            {
                val = 0;
            }
            else if (Input.GetKeyDown(KeyCode.X))
            {
                val = 1;
            }
            else if (Input.GetKeyDown(KeyCode.C))
            {
                val = 2;
            }
            else if (Input.GetKeyDown(KeyCode.V))
            {
                val = 3;
            }
            else if (Input.GetKeyDown(KeyCode.B))
            {
                val = 4;
            }
            else if (Input.GetKeyDown(KeyCode.N))
            {
                val = 5;
            }
            else if (Input.GetKeyDown(KeyCode.M))
            {
                val = 6;
            }
            else if (Input.GetKeyDown(KeyCode.Comma))
            {
                val = 7;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4) && afterbattle)
            {
                ((Avatar)KBEngineApp.app.player()).leaveSpaceDuplicate();
            }

            if (val != -1)
            {
                Avatar pt = (Avatar)KBEngineApp.app.player();
                // The skill is used only with a player, a skill list and an index below its count;
                // e.g. with 3 skills, M (6) does nothing.
                if (pt != null && Avatar.petSkillLst != null && val < Avatar.petSkillLst.Count)
                    pt.userSkill(Avatar.petSkillLst[val]);
            }
    }
}
