using System;
using System.Collections.Generic;
using KBEngine;
using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// The player entity. Its lists and values are read from the defined properties when asked for, so they follow PetsList
/// and every property change; the set_ callbacks tell the views.
/// </summary>
public class Avatar : PetManager
{
    // Skill serials of the player's pet in battle, for the skill keys.
    public static List<UInt64> petSkillLst;

    private bool m_InBattle;

    public override void __init__()
    {
        base.__init__();
        if (isPlayer())
        {
            GameEntry.GetComponent<DataNodeComponent>().SetData<VarInt>("totalscore", Score);
            Fire(new ClickEventArgs((int)EventId.ProcedureMessageView));
        }
    }

    void Fire(GameFramework.Event.GameEventArgs e)
    {
        GameEntry.GetComponent<EventComponent>().Fire(this, e);
    }

    public List<TPetInfos> BattlePetList
    {
        get { return ((List<object>)getDefinedProperty("battlePetList")).ConvertAll(serial => PetsList[(UInt64)serial]); }
    }

    // Indexed by battle group: the seats of groups 1 and 2.
    public List<Vector3> BattlePositions
    {
        get { return ((List<object>)getDefinedProperty("battlePositions")).ConvertAll(position => (Vector3)position); }
    }

    public int CurrentChestId
    {
        get { return (int)getDefinedProperty("currentChestId"); }
    }

    public int Score
    {
        get { return (int)getDefinedProperty("score"); }
    }

    public List<int> Guides
    {
        get { return ((List<object>)getDefinedProperty("guides")).ConvertAll(guide => (int)guide); }
    }

    public byte getBattleGroups()
    {
        return (byte)getDefinedProperty("battleGroups");
    }

    public void set_name(object old)
    {
        KBEngine.Event.fireOut("OnNameChange");
    }

    public void set_guides(object old)
    {
        Fire(new OnSetGuidesEventArgs(Guides));
    }

    public void set_score(object old)
    {
        Fire(new OnSetScoreEventArgs(Score));
    }

    #region 出战宠物
    public void setBattlePet(UInt64 serial, int mode, UInt64 other)
    {
        cellCall("setBattlePet", serial, mode, other);
    }

    // before left the team (0 when a slot was filled) and now joined it.
    public void onSetBattlePet(int code, UInt64 before, UInt64 now)
    {
        if (code == 0)
            KBEngine.Event.fireOut("OnBattlePetsChange", before, now);
        else
            KBEngine.Event.fireOut("OnSetBattlePetsFail");
    }
    #endregion

    #region 引导与宝箱
    public void setNewGuides(int guide)
    {
        baseCall("setNewGuides", guide);
    }

    public void reqMatchChests(int chestId)
    {
        baseCall("reqMatchChests", chestId);
    }

    public void onReqMatchChests(int code, Dictionary<string, object> infos)
    {
        if (code != 0)
        {
            KBEngine.Event.fireOut("OnReceiveChestFail");
            return;
        }
        Dictionary<int, int> items = new Dictionary<int, int>();
        foreach (Dictionary<string, object> item in (List<object>)infos["values"])
        {
            items.Add((int)item["itemID"], (int)item["itemCount"]);
        }
        KBEngine.Event.fireOut("onGetScoreRewards", items);
    }
    #endregion

    #region 排行榜
    public void reqRankList()
    {
        baseCall("reqRankList");
    }

    // Rows of each avatar's name and score, highest score first.
    public void onReqRankList(Dictionary<string, object> infos)
    {
        KBEngine.Event.fireOut("OnRankList", infos["values"]);
    }
    #endregion

    #region 匹配与战斗
    public void reqJoinMatchs(UInt64 mode)
    {
        baseCall("reqJoinMatchs", mode);
    }

    public void reqExitMatchs(int mode)
    {
        baseCall("reqExitMatchs", mode);
    }

    public void reqReady()
    {
        cellCall("reqReady");
    }

    public void userSkill(UInt64 skill)
    {
        cellCall("userSkill", skill);
    }

    public void reqGiveUP()
    {
        cellCall("reqGiveUP");
    }

    public void leaveSpaceDuplicate()
    {
        cellCall("leaveSpaceDuplicate");
    }

    // Matched: from home the main procedure goes to battle, after a battle the battle procedure loads the next one.
    // The new space's entities are shown once its scene is loaded.
    public void onEnterBattle()
    {
        GameEntry.GetComponent<_WorldEvent>().enterSpace = false;
        Fire(new ClickEventArgs((int)(m_InBattle ? EventId.EnterBattle : EventId.ProcedureMain)));
        m_InBattle = true;
    }

    public void onLeaveBattle()
    {
        GameEntry.GetComponent<_WorldEvent>().enterSpace = false;
        m_InBattle = false;
        Fire(new ClickEventArgs((int)EventId.ClickMainCombatid));
    }

    // The summary reads the score and each pet's drop from the data nodes.
    public void onBattleEnd(int win, int score, List<object> drops)
    {
        DataNodeComponent dataNode = GameEntry.GetComponent<DataNodeComponent>();
        dataNode.SetData<VarInt>("score", score);
        for (int i = 0; i < drops.Count; i++)
        {
            dataNode.SetData<VarInt>("drop" + i, (int)drops[i]);
        }
        dataNode.SetData<VarBool>("battled", true);
        Fire(new EndBattleEventArgs(win == 1));
    }
    #endregion
}
