/*
 * Three FairyGUI components make up the quest UI. AvailableTask shows one offered quest on a
 * board, and when it is dragged while in state 1 it hands the quest to TaskAgent.Agent to run the
 * replace gesture. ChangeTask slides a batch of ChangeTaskItem cards into its list one at a time,
 * then waits for a controller click before calling TaskHandleComponent.Finish. ClearingTask fills
 * a paper card, spawns a TaskEffectLogic entity and waits for a click to request the quest reward,
 * then plays its end transition, which calls TaskHandleComponent.Iterate. ChangeTask and
 * ClearingTask both move their parent transform each frame to half a unit in front of the main
 * camera.
 */
using CALMENO;
using FairyGUI;
using FairyGUI.Utils;
using GameFramework.DataTable;
using KBEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// One quest card on the task board, filled by TaskBoard through the TaskInfo setter and updated by
/// the server events registered in ConstructFromXML.
/// </summary>
public class AvailableTask : GComponent
{
    /// <summary>
    /// Fixed world pose of the tooltip shown when a drag is refused because no replacements are
    /// left.
    /// </summary>
    static readonly Vector3 tipPosition = new Vector3(4.48f, 1.6f, 1.75f);
    static readonly Quaternion tipRotation = Quaternion.Euler(Vector3.up * 72);
    private GTextField money;
    private GTextField meat;
    private GTextField badge;
    private GTextField taskName;
    private GTextField description;
    private GTextField progress;
    private TQuestInfo taskInfo;
    private Controller complete;
    private Controller cancel;

    private Avatar player;

    private Transition update;
    private Controller language;

    /// <summary>
    /// Assigning a quest immediately rewrites every text field and the complete controller, so the
    /// value must not be null.
    /// </summary>
    public TQuestInfo TaskInfo
    {
        get { return taskInfo; }
        set
        {
            taskInfo = value;
            onSetTaskInfo();
        }
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        // Each reward and title label is the "text" child of a nested component, while progress is
        // a direct text field.
        money = GetChild("money").asCom.GetChild("text").asTextField;
        meat = GetChild("meat").asCom.GetChild("text").asTextField;
        badge = GetChild("badge").asCom.GetChild("text").asTextField;
        taskName = GetChild("taskName").asCom.GetChild("text").asTextField;
        description = GetChild("description").asCom.GetChild("text").asTextField;
        progress = GetChild("progress").asTextField;
        // Progress is scaled directly, while the other labels are sized through AdjustFormat.
        progress.scale = Vector2.one * 0.2f;
        money.AdjustFormat(0.2f,"ui://5u70hs5px4kvs");
        meat.AdjustFormat(0.2f, "ui://5u70hs5px4kvs");
        badge.AdjustFormat(0.2f, "ui://5u70hs5px4kvs");
        taskName.AdjustFormat(0.1f);
        // Shrink together with a fixed width makes long names scale down to fit 600 units instead
        // of overflowing.
        taskName.autoSize = AutoSizeType.Shrink;
        taskName.width = 600;
        description.AdjustFormat(0.075f);
        description.autoSize = AutoSizeType.Shrink;
        description.align = AlignType.Center;
        description.width = 800;

        complete = GetController("complete");
        update = GetTransition("update");
        cancel = GetController("cancel");

        // The player is captured once here, so it must already exist when the board is built, and
        // drag checks read this instance.
        player = KBEngineApp.app.player() as Avatar;

        draggable = true;
        onDragStart.Add(onDragStartCallback);
        language = GetController("language");
        // The card's language selection is mirrored into the nested complete and refresh buttons
        // so their labels match it. The handler is attached before the switch, so the initial
        // choice below is also pushed when it changes the index.
        language.onChanged.Add(() => {
            GetChild("complete").asCom.GetController("language").selectedIndex = language.selectedIndex;
            GetChild("refresh").asCom.GetController("language").selectedIndex = language.selectedIndex;
        });
        // Languages other than these three leave the controller at whatever index the package set.
        switch (GameEntry.GetComponent<LocalizationComponent>().Language)
        {
            case GameFramework.Localization.Language.ChineseSimplified: language.selectedIndex = 0; break;
            case GameFramework.Localization.Language.English:language.selectedIndex = 1; break;
            case GameFramework.Localization.Language.Japanese: language.selectedIndex = 2; break;
            default:break;
        }

        // KBEngine binds these handlers by method name, so renaming ReplaceQuest or
        // UpdateTaskState silently breaks the link.
        KBEngine.Event.registerOut("OnReplaceQuest", this, "ReplaceQuest");
        KBEngine.Event.registerOut("OnQuestChange", this, "UpdateTaskState");
    }

    private void onDragStartCallback(EventContext ec)
    {
        // The built-in drag is cancelled, so the card never moves; TaskAgent draws the drag
        // feedback instead.
        ec.PreventDefault();
        // Only quests in state 1, the same state that shows complete index 0, can be dragged for
        // replacement.
        if (taskInfo.QuestState != 1)
            return;

        // A replacement is allowed while the server's updateCount exceeds the number of discarded
        // quests. For example, updateCount 3 with 2 discards allows one more drag, and a third
        // discard brings up the tooltip instead.
        if ((int)player.getDefinedProperty("updateCount") > player.DiscardQuestList.Count)
        {
            // Cancel index 1 marks this card as being dragged until Cancel or any ReplaceQuest
            // event resets it to 0.
            cancel.selectedIndex = 1;
            TaskAgent.Agent.BeginDrag(taskInfo, this);
        }
        else
        {
            Tooltip.Instance.Tip(tipPosition, tipRotation, GameEntry.GetComponent<LocalizationComponent>().Get(202), string.Empty);
        }
    }

    /// <summary>
    /// Rewards come from the quest's award list, and the target count is read from the DRQuest row
    /// keyed by QuestID. For example, progress 2 with QuestCount 5 shows "(2/5)".
    /// </summary>
    private void onSetTaskInfo()
    {
        money.text = taskInfo.GetAwardNumberByName("money").ToString();
        meat.text = taskInfo.GetAwardNumberByName("meat").ToString();
        badge.text = taskInfo.GetAwardNumberByName("badge").ToString();
        taskName.text = taskInfo.GetQuestName();
        description.text = taskInfo.GetQuestDescription();
        var count=GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRQuest>()[taskInfo.QuestID].QuestCount;

        progress.text = "(" + taskInfo.Progress + "/" + count + ")";


        // State 1 selects complete index 0, and every other state selects 1.
        complete.selectedIndex = TaskInfo.QuestState == 1 ? 0 : 1;
    }

    /// <summary>
    /// Every card on the board receives each OnQuestChange event, and only the card that holds the
    /// same quest id takes the new info.
    /// </summary>
    public void UpdateTaskState(TQuestInfo info)
    {
        if (taskInfo.QuestID == info.QuestID)
            TaskInfo = info;
    }

    public void ReplaceQuest(int Id,TQuestInfo info)
    {
        // The drag marker is cleared on every card before the id check, so any replacement resets
        // all cards.
        cancel.selectedIndex = 0;
        if (Id == taskInfo.QuestID)
        {
            // Only the card whose quest was replaced shows the new quest and plays its update
            // transition.
            TaskInfo = info;
            update.Play();
        }
    }

    /// <summary>
    /// Called by TaskAgent when the drag is released back over this card.
    /// </summary>
    public void Cancel()
    {
        cancel.selectedIndex = 0; 
    }

    public override void Dispose()
    {
        base.Dispose();
        // Removes both KBEngine bindings made in ConstructFromXML so events stop reaching a
        // disposed card.
        KBEngine.Event.deregisterOut(this);
    }
}

/// <summary>
/// A popup list that animates in a batch of quests and closes on the next controller click.
/// </summary>
public class ChangeTask:GComponent
{
    private GList list;
    private List<TQuestInfo> questsList;

    private TaskHandleComponent thc;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        list = GetChild("list").asList;
        // The very small scale turns UI pixel units into world size for the camera-following
        // popup.
        displayObject.SetScale(0.001f, 0.001f);
        thc = GameEntry.GetComponent<TaskHandleComponent>();

        // Stays hidden until Handle starts the insert animation.
        visible = false;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // The parent is placed half a unit along the camera's view and turned toward it. The
        // 180-degree turn that follows makes the UI face the camera rather than away from it.
        displayObject.gameObject.transform.parent.position = Camera.main.transform.position + Camera.main.transform.forward * 0.5f;
        displayObject.gameObject.transform.parent.LookAt(Camera.main.transform);
        displayObject.gameObject.transform.parent.Rotate(Vector3.up * 180);
    }

    public void Handle(List<TQuestInfo> infos)
    {
        // Items from an earlier batch go back to the pool before the new ones are added.
        list.RemoveChildrenToPool();
        // The caller's list is kept by reference, and insert removes its entries, so the caller's
        // list ends up empty.
        questsList = infos;
        // The coroutine runs on CoroutineComponent because this component is not a MonoBehaviour.
        GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(waitForInput());
    }

    private IEnumerator insert()
    {
        visible = true;
        // Quests are taken from the front one by one. Each slides in from its own width to the
        // left over 0.3 s, and the next starts after 0.3 s, so three quests take about 0.9 s.
        while (questsList.Count > 0)
        {
            // The list's item resource must produce ChangeTaskItem instances for this cast to
            // yield an item.
            var item = list.AddItemFromPool() as ChangeTaskItem;
            item.Prepare(questsList[0]);
            questsList.RemoveAt(0);
            item.x = -item.width;
            item.TweenMoveX(0, 0.3f);
            yield return new WaitForSeconds(0.3f);
        }
    }

    private IEnumerator waitForInput()
    {
        // Clicks are only checked after every card has been inserted, so a click during the
        // animation is ignored.
        yield return GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(insert());
        while (true)
        {
            yield return null;
            if (GvrController.ClickButtonDown)
            {
                visible = false;
                // Hiding first and then calling Finish hands control back to TaskHandleComponent.
                thc.Finish();
                break;
            }
        }
    }
}

/// <summary>
/// One row in the ChangeTask list, filled by Prepare from a quest's name, description, rewards and
/// progress.
/// </summary>
public class ChangeTaskItem:GComponent
{
    private GTextField taskName;
    private GTextField taskDescription;
    private GTextField money;
    private GTextField meat;
    private GTextField badge;
    private GTextField progress;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        taskName = GetChild("name").asTextField;
        taskDescription = GetChild("description").asTextField;
        money = GetChild("money").asTextField;
        meat = GetChild("meat").asTextField;
        badge = GetChild("badge").asTextField;
        progress = GetChild("progress").asTextField;

        taskName.AdjustFormat(0.5f);
        taskDescription.AdjustFormat(0.5f);
        progress.AdjustFormat(0.5f);

        money.scale = Vector2.one * 0.3f;
        meat.scale = Vector2.one * 0.3f;
        badge.scale = Vector2.one * 0.3f;
    }

    public void Prepare(TQuestInfo info)
    {
        taskName.text = info.GetQuestName();
        taskDescription.text = info.GetQuestDescription();
        money.text = info.GetAwardNumberByName("money").ToString();
        meat.text = info.GetAwardNumberByName("meat").ToString();
        badge.text = info.GetAwardNumberByName("badge").ToString();
        // The target count comes from the DRQuest row for the quest id and is shown as
        // "(progress/count)".
        var count= GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRQuest>()[info.QuestID].QuestCount;

        progress.text ="("+ info.Progress+"/"+count + ")";
    }
}

/// <summary>
/// A settlement card for a finished quest. Begin fills it and plays the intro, a click claims the
/// reward, and the end transition then hands control to TaskHandleComponent.Iterate.
/// </summary>
public class ClearingTask:GComponent
{
    private TQuestInfo currentQuest;

    private Transition begin;
    private Transition end;

    private GTextField taskName;
    private GTextField description;
    private GTextField money;
    private GTextField meat;
    private GTextField badge;

    private Controller language;

    private TaskHandleComponent thc;

    /// <summary>
    /// True except while the card is waiting for the claim click; TaskEffectLogic reads it to
    /// decide whether to hide itself at once.
    /// </summary>
    private bool obsolete = true;

    public bool Obsolete { get { return obsolete; } }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        // All text and the language controller sit on the nested "paper" component.
        taskName = GetChild("paper").asCom.GetChild("name").asTextField;
        taskName.AdjustFormat(1);
        description = GetChild("paper").asCom.GetChild("description").asTextField;
        description.AdjustFormat(1);
        money = GetChild("paper").asCom.GetChild("money").asTextField;
        meat = GetChild("paper").asCom.GetChild("meat").asTextField;
        badge = GetChild("paper").asCom.GetChild("badge").asTextField;
        begin = GetTransition("begin");
        end = GetTransition("end");

        language = GetChild("paper").asCom.GetController("language");
        switch (GameEntry.GetComponent<LocalizationComponent>().Language)
        {
            case GameFramework.Localization.Language.ChineseSimplified: language.selectedIndex = 0; break;
            case GameFramework.Localization.Language.English: language.selectedIndex = 1; break;
            case GameFramework.Localization.Language.Japanese: language.selectedIndex = 2; break;
            default: break;
        }

        displayObject.SetScale(0.0005f, 0.0005f);
        thc = GameEntry.GetComponent<TaskHandleComponent>();
    }

    /// <summary>
    /// The quest is stored so the click handler in waiting knows which id to claim. Waiting starts
    /// only when the begin transition completes.
    /// </summary>
    public void Begin(TQuestInfo info)
    {
        currentQuest = info;
        taskName.text = info.GetQuestName();
        description.text = info.GetQuestDescription();
        money.text = info.GetAwardNumberByName("money").ToString();
        meat.text = info.GetAwardNumberByName("meat").ToString();
        badge.text = info.GetAwardNumberByName("badge").ToString();
        begin.Play(() =>{
            GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(waiting());
        }
        );
    }

    private IEnumerator waiting()
    {
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.task_complete);
        var ec = GameEntry.GetComponent<EntityComponent>();
        // The entity group is created on first use.
        if (!ec.HasEntityGroup("TaskEffect"))
            ec.AddEntityGroup("TaskEffect", 0, 0, 0);
        // Cleared before the effect is shown, so an effect that appears while the card is waiting
        // stays visible.
        obsolete = false;
        // The card is passed as userData so the effect can parent itself to this card and read
        // Obsolete.
        ec.ShowEntity<TaskEffectLogic>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/SFX/Effects/Prefab_Y/EF_JIESUAN_02.prefab", "TaskEffect",this);
        while (true)
        {
            yield return null;
            if (GvrController.ClickButtonDown)
            {
                (KBEngineApp.app.player() as Avatar).reqReceive(currentQuest.QuestID);
                obsolete = true;
                break;
            }
        }
        // Iterate runs as the end transition's completion callback, so the next step starts only
        // after the outro finishes.
        end.Play(thc.Iterate);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Same camera-facing placement as ChangeTask, recomputed every frame.
        displayObject.gameObject.transform.parent.position = Camera.main.transform.position + Camera.main.transform.forward * 0.5f;
        displayObject.gameObject.transform.parent.LookAt(Camera.main.transform);
        displayObject.gameObject.transform.parent.Rotate(Vector3.up * 180);
    }
}
