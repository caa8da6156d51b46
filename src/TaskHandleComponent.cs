/*
 * Queues quest changes pushed by the server and replays them as UI. Init builds the settlement and
 * change panels and binds HandleTask to the server's quest-change event. After each scene unload,
 * it sends reqReceive for every quest still queued. HandleTask keeps completed quests ahead of
 * in-progress ones. Each Iterate call either shows one completed quest's settlement or hands the
 * rest to the change panel; an empty queue ends the run through Finish. Idle is false from the
 * first Iterate that finds work until Finish.
 */
using System.Collections.Generic;
using FairyGUI;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;
using KBEngine;
using CALMENO;

public class TaskHandleComponent : GameFrameworkComponent
{
    private List<TQuestInfo> tasks = new List<TQuestInfo>();
    bool idle = true;

    ClearingTask clearing;
    ChangeTask change;

    EventComponent ec;
    ProcedureComponent pc;

    public bool Idle => idle;

    public void Init()
    {
        UIPackage.AddPackage("UI/Task");
        // Registered before the panels are created, so their ui objects are built as these classes
        // and the as casts return them.
        UIObjectFactory.SetPackageItemExtension("ui://5u70hs5ph5xww", typeof(ClearingTask));
        UIObjectFactory.SetPackageItemExtension("ui://5u70hs5ph6ok1n", typeof(ChangeTask));
        UIObjectFactory.SetPackageItemExtension("ui://5u70hs5pg79c1o", typeof(ChangeTaskItem));

        //任务结算
        var panel = gameObject.AddComponent<UIPanel>();
        panel.packageName = "Task";
        panel.componentName = "ClearingTask";
        panel.container.renderMode = RenderMode.ScreenSpaceCamera;
        panel.container.touchable = false;
        clearing = panel.ui as ClearingTask;

        //任务变更
        panel = gameObject.AddComponent<UIPanel>();
        panel.packageName = "Task";
        panel.componentName = "ChangeTask";
        panel.container.renderMode = RenderMode.ScreenSpaceCamera;
        panel.container.touchable = false;
        change = panel.ui as ChangeTask;

        // Bound by method name, so renaming HandleTask breaks delivery of quest changes.
        KBEngine.Event.registerOut("OnQuestChange", this, "HandleTask");

        ec = GameEntry.GetComponent<EventComponent>();
        pc = GameEntry.GetComponent<ProcedureComponent>();
        ec.Subscribe(EventId.UnloadSceneSuccess, (source, arg) => {
            foreach (var task in tasks)
                ((Avatar)KBEngineApp.app.player()).reqReceive(task.QuestID);
        });
    }

    private void Update()
    {
    }

    public void HandleTask(TQuestInfo info)
    {
        // While a tutorial is running in the main procedure, the quest is acknowledged at once and
        // never queued.
        if(GameEntry.GetComponent<ProcedureComponent>().CurrentProcedure is ProcedureMain && Object.FindObjectOfType<Tutorial>() != null)
        {
            ((Avatar)KBEngineApp.app.player()).reqReceive(info.QuestID);
            return;
        }

        // States other than 1 and 2 are ignored.
        switch (info.QuestState)
        {
            //已完成
            case 2:
                //如果列表内已经存在 且是已完成 （连续通知2次的情况），直接返回；否则，移除
                for(int i = 0; i < tasks.Count; i ++)
                {
                    if(tasks[i].QuestID == info.QuestID)
                    {
                        if (tasks[i].QuestState == 2)
                            return;
                        else
                            tasks.RemoveAt(i);
                        break;
                    }    
                }
                //尝试插入进行中的后面
                for (int i = 0; i < tasks.Count; i++)
                {
                    if (tasks[i].QuestState == 1)
                    {
                        tasks.Insert(i, info);
                        return;
                    }
                }
                //没有正在进行的，直接添加到最后
                tasks.Add(info);
                break;

            //进行中
            case 1:
                //替换任务条目
                for (int i = 0; i < tasks.Count; i++)
                   if(tasks[i].QuestID == info.QuestID)
                    {
                        tasks[i] = info;
                        return;
                    }
                //不存在，则添加
                tasks.Add(info);
                break;
        }
    }

    /// <summary>
    /// Each call does one step, so it is called again after each panel has done its work.
    /// </summary>
    public void Iterate()
    {
        if (tasks.Count == 0)
        {
            Finish();
            return;
        }

        idle = false;

        //先处理子任务
        if (tasks[0].QuestState == 2)
        {
            TQuestInfo info = tasks[0];
            tasks.RemoveAt(0);
            clearing.Begin(info);
        }
        else
        {
            //子任务处理完毕后，如果有变更的任务，弹出变更界面
            change.Handle(tasks);
        }
    }

    public void Finish()
    {
        //内政本身处理，而且因为场景加载有时间，SendEnd不能及时发出
        if (pc.CurrentProcedure is ProcedureBattle)
            ec.Fire(this, new TaskClearingCompleteArgs());
        idle = true;
    }
}
