/*
 * Tracks the player's quests: active quests keyed by id, plus lists of completed and discarded
 * quest ids mirrored from entity properties. onQuestList rebuilds the active table, onUpdateQuest
 * replaces known entries, and onReplaceQuest swaps the old quest for a new one when the server
 * returns code 0. Requests for rewards, replacement and state changes go to the base part of the
 * entity through baseCall. The set_ handlers refresh the two id lists whenever the matching
 * property changes.
 */
using System;
using System.Collections.Generic;

using KBEngine;
public class QuestSystem : ChestsSystem
{
    //玩家任务信息列表
    private Dictionary<int, TQuestInfo> m_QuestList = new Dictionary<int, TQuestInfo>();
    //玩家完成任务列表
    private List<int> m_CompleteQuest = new List<int>();

    private List<int> m_DiscardQuest = new List<int>();

    public QuestSystem()
    {
    }

    public override void __init__()
    {
        base.__init__();
    }

    public Dictionary<int, TQuestInfo> QuestList
    {
        get { return m_QuestList; }
    }

    public List<int> DiscardQuestList
    {
        get
        {
            return m_DiscardQuest;
        }
    }

    #region 玩家任务信息
    public void onQuestList(Dictionary<string, Object> infos)
    {
         
       m_QuestList.Clear();
        var values = (List<Object>)infos["values"];
        for (int i = 0; i < values.Count; i++)
        {
            var quest = new TQuestInfo((Dictionary<string, Object>)values[i]);
            // Add throws on a repeated quest id, which leaves the table partly filled and skips
            // the update event.
            m_QuestList.Add(quest.QuestID, quest);
        }

        KBEngine.Event.fireOut("OnQuestListUpdate");
    }

    public void onUpdateQuest(object infos)
    {
        var quest = new TQuestInfo((Dictionary<string, Object>)infos);
        if (m_QuestList.ContainsKey(quest.QuestID))
        {
            int oldState = m_QuestList[quest.QuestID].QuestState;
            m_QuestList[quest.QuestID] = quest;
        }

        // Listeners hear of the change even when the quest was not in the table.
        KBEngine.Event.fireOut("OnQuestChange", quest);
    }

    public void onReplaceQuest(object infos,int questID ,int code)
    {
        if (code == 0)
        {
            // The old id is removed first and the new quest is then added under its own id. If the
            // server returns the same id, the removal keeps Add from throwing.
            if (m_QuestList.ContainsKey(questID))
            {
                m_QuestList.Remove(questID);
            }
            var quest = new TQuestInfo((Dictionary<string, Object>)infos);
            m_QuestList.Add(quest.QuestID, quest);
            KBEngine.Event.fireOut("OnReplaceQuest",questID, quest);
        }
    }
    #endregion

    #region 请求或接收领取已完成任务奖励
    public void reqReceive(int questID)
    {
        baseCall("reqReceive", questID);
    }

    public void onReqReceive(int code, int QuestID)
    {
        
    }
    #endregion

    #region 请求或接收放弃当前任务
    public void reqReplaceQuest(int questID)
    {
        baseCall("reqReplaceQuest", questID);
    }


    public void set_completeQuest(object old)
    {
        // The property holds boxed ints; each one is unboxed into the private list, which is
        // rebuilt in full on every change.
        List<object> questlst = (List<object>)getDefinedProperty("completeQuest");
        m_CompleteQuest.Clear();
        for (int i = 0; i < questlst.Count; i++)
        {
            m_CompleteQuest.Add((int)questlst[i]);
        }
    }

    public void set_discardQuest(object old)
    {
        List<object> questlst = (List<object>)getDefinedProperty("discardQuest");
        m_DiscardQuest.Clear();
        for (int i = 0; i < questlst.Count; i++)
        {
            m_DiscardQuest.Add((int)questlst[i]);
        }
    }


    #endregion

    #region 任务相关操作
    public void setQuestState(int questID, int state, int progress)
    {
        baseCall("setQuestState", questID, state, progress);
    }
    #endregion
}
