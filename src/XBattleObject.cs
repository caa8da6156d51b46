/*
 * Places a battle unit from its SingleObjectData at the standby position and facing of its battle
 * slot, then starts its state machine in IdeState. It turns framework events into state-machine
 * events. Ready and start-action events reach only the unit whose entity id they carry, while
 * skill and dodge events reach every unit of the left group. OnShow subscribes four handlers that
 * OnHide removes. MoveTo steps toward a target on each call until within range, and card loss and
 * cost changes pick distinct random skill slots among the first four.
 */
using System;
using UnityEngine;
using GameFramework.Event;
using GameFramework.Fsm;
using UnityGameFramework.Runtime;
using CALMENO;
using DG.Tweening;

/// <summary>
/// 战威系战斗单位。
/// </summary>
public class XBattleObject : XCharacter
{
    public XBattleObject()
    {
        
    }
    public static readonly float BATTLE_UNIT_SIZE = 2f;
    public static readonly float BATTLE_GROUP_OFFSET = 2f;

    /// <summary>
    /// Speed handed to SimpleMove; it is set to 5 on show and replaced by SetMoveSpeed.
    /// </summary>
    private float MoveSpeed;

    protected XBattlePosition objectPosData;
    /// <summary>
    /// 战斗战位数据
    /// </summary>
    public XBattlePosition ObjectPosData
    {
        get
        {
            return objectPosData;
        }
    }
    protected SingleObjectData objectData;
    /// <summary>
    /// 战斗对象源数据（玩家之间对战的单位数据）
    /// </summary>
    public SingleObjectData ObjectData
    {
        get
        {
            return objectData;
        }
    }
    
    
    protected internal override void OnAttached(EntityLogic childEntity, Transform parentTransform, object userData)
    {
        base.OnAttached(childEntity, parentTransform, userData);
    }

    protected internal override void OnAttachTo(EntityLogic parentEntity, Transform parentTransform, object userData)
    {
        base.OnAttachTo(parentEntity, parentTransform, userData);
    }

    protected internal override void OnDetached(EntityLogic childEntity, object userData)
    {
        base.OnDetached(childEntity, userData);
    }

    protected internal override void OnDetachFrom(EntityLogic parentEntity, object userData)
    {
        base.OnDetachFrom(parentEntity, userData);
    }


    protected internal override void OnHide(object userData)
    {
        base.OnHide(userData);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(ReadyCombatEventArgs.EventId, OnReadyCombat);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(StartActionEventArgs.EventId, OnStartAction);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(SkillStartEventArgs.EventId, OnSkillStart);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(DodgeStartEventArgs.EventId, OnDodgeStart);
    }

   
    
    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
    }

    protected internal override void OnShow(object userData)
    {
        // userData is expected to be a SingleObjectData. objectData and the pet are stored before
        // base.OnShow, so they are in place when the inherited show runs.
        objectData = userData as SingleObjectData;
        _petInfo = (objectData).pet;
        base.OnShow(userData);
        // These are subscribed on every show and removed in OnHide, so shows and hides have to
        // alternate.
        GameEntry.GetComponent<EventComponent>().Subscribe(ReadyCombatEventArgs.EventId, OnReadyCombat);
        GameEntry.GetComponent<EventComponent>().Subscribe(StartActionEventArgs.EventId, OnStartAction);
        GameEntry.GetComponent<EventComponent>().Subscribe(SkillStartEventArgs.EventId, OnSkillStart);
        GameEntry.GetComponent<EventComponent>().Subscribe(DodgeStartEventArgs.EventId, OnDodgeStart);



        objectPosData = XBattlePosition.Create(objectData.pos);
        transform.position = BattleGlobal.GetStandbyPos(objectPosData);
        transform.rotation = Quaternion.Euler(BattleGlobal.GetStandbyDir(objectPosData));
        // _fsm has to exist by this point, and InitFsm is what creates it.
        _fsm.Start<IdeState>();
        MoveSpeed = 5;
        
    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        
    }

    /// <summary>
    /// 初始化状态机。
    /// </summary>
    public override void InitFsm()
    {
        base.InitFsm();
        // The state machine is named after the entity id, so each unit gets its own; the array
        // lists every state it can enter.
        _fsm = GameEntry.GetComponent<FsmComponent>().CreateFsm<XCharacter>(Entity.Id.ToString(), this, new FsmState<XCharacter>[]
        {
            new IdeState(), new PreparationsState(), new ActionState(), new AttackState(),
            new DeathState(), new HitState(), new UseSkillRunState(), new HomingState(), new DodgeState(),
            new FaintState(), new CollideState(), new TeleportationState()
        });
    }


    void OnReadyCombat(object sender, GameEventArgs e)
    {

        ReadyCombatEventArgs args = e as ReadyCombatEventArgs;
        // Only the unit whose entity id the event carries reacts.
        if (args.ID == Entity.Id)
        {
            Fsm.FireEvent(this, (int)DataEnums.ReadyCombat);
        }
    }

    void OnStartAction(object sender, GameEventArgs e)
    {
        StartActionEventArgs args = e as StartActionEventArgs;
        if (args.ID == Entity.Id)
        {
            Fsm.FireEvent(this, (int)DataEnums.StartAction);
            // MagicResume is set only after the start-action event has fired.
            MagicResume = true;
        }
    }


    void OnSkillStart(object sender, GameEventArgs e)
    {
        SkillStartEventArgs args = e as SkillStartEventArgs;
        // There is no id filter: every left-group unit replaces the "skill" data node with the
        // event's skill id before firing SkillStart. Removing the node first keeps no stale value.
        if (objectPosData.Group == EBattleGroupType.eLeft)
        {
            DataNodeComponent dataNodeComponent = GameEntry.GetComponent<DataNodeComponent>();
            dataNodeComponent.RemoveNode("skill");
            dataNodeComponent.SetData("skill", (VarInt)args.skillid);
            _fsm.FireEvent(this, (int)DataEnums.SkillStart);
        }
    }
    void OnDodgeStart(object sender, GameEventArgs e)
    {
        DodgeStartEventArgs args = e as DodgeStartEventArgs;
        // Like skill start, dodge reaches every unit on the left side regardless of id.
        if (objectPosData.Group == EBattleGroupType.eLeft)
        {
            _fsm.FireEvent(this, (int)DataEnums.DodgeStart);
        }
    }


    public override bool MoveTo(Vector3 endPos, float v)
    {
        // While farther than v, each call turns the unit 30% of the way toward the target and
        // moves it through SimpleMove, then returns false. Within v, it snaps to the slot's
        // standby facing and returns true. For example, with v 0.5, a distance of 3 keeps moving
        // and a distance of 0.4 finishes.
        if (Vector3.Distance(endPos, transform.position) > v)
        {
            // Zeroing y keeps the turn about the vertical axis only.
            Vector3 forward = (ignoreY(endPos) - ignoreY(transform.position)).normalized;
            transform.forward = Vector3.Lerp(transform.forward, forward, 0.3f);
            Controller.SimpleMove(transform.forward * MoveSpeed);
            return false;
        }
        transform.rotation = Quaternion.Euler(BattleGlobal.GetStandbyDir(objectPosData));
        return true;
    }

    public override void SetMoveSpeed(float speed)
    {
        base.SetMoveSpeed(speed);
        MoveSpeed = speed;
    }

    private Vector3 ignoreY(Vector3 v3)
    {
        return new Vector3(v3.x,0,v3.z);
    }

    public override void LossCardById(int skillid ,bool isfallen = false)
    {
        // The base call always receives false, whatever isfallen is.
        base.LossCardById(skillid,false);

        // The skill's dbId also serves as the id of its card entity.
        CPetSkillDBInfo skillInfo = ObjectData.pet.skillLst.Find(x => x.skillId == skillid);
        // The card's index is read before the entity is hidden.
        int index =  GameEntry.GetComponent<EntityComponent>().GetEntity(skillInfo.dbId).GetComponent<XBattleSkillCard>().GetIndex();
        // A fallen card first drops to y 0 over one second, and only then is it hidden; otherwise
        // it is hidden at once.
        if(isfallen)
        {
            GameEntry.GetComponent<EntityComponent>().GetEntity(skillInfo.dbId).transform.DOMoveY(0, 1).OnComplete(()=> {
                GameEntry.GetComponent<EntityComponent>().HideEntity(skillInfo.dbId);
                ShowAfterLoss(skillInfo, index);
            });

        }
        else
        {
            GameEntry.GetComponent<EntityComponent>().HideEntity(skillInfo.dbId);
            ShowAfterLoss(skillInfo, index);
        }
        
    }
    void ShowAfterLoss(CPetSkillDBInfo skillinfo , int index)
    {

    }
    /// <summary>
    /// 减少n张卡牌
    /// </summary>
    public override void LossCardsByCount(int count)
    {
        base.LossCardsByCount(count);
        // The count is capped at 4, then at the number of skills. For example, 3 skills with count
        // 6 gives 4, then 3.
        if (count >= 4)
        {
            count = 4;
        }
        count = count > ObjectData.pet.skillLst.Count ? ObjectData.pet.skillLst.Count : count;
        int i = 0;
        // Holds the 1-based slots already chosen. Slots start at 1, so unused zero entries never
        // match a pick.
        int[] indexs = new int[count];
        while (i < count)
        {
            //怪物召唤时可以添加技能，就用最大值5来确定。限制最大技能数4
            int type = UnityEngine.Random.Range(1, ObjectData.pet.skillLst.Count >= 4 ? 5 : ObjectData.pet.skillLst.Count+1);
            bool picked = false;
            foreach(var v in indexs)
            {
                if (v == type)
                    picked = true;
            }
            // A duplicate draw is retried. count never exceeds the number of candidate slots, so
            // every pick can be filled with a distinct slot.
            if (picked)
                continue;
            i++;
            indexs[i-1] = type;
            // type - 1 turns the slot into a list index, and the card falls before it is removed.
            LossCardById(ObjectData.pet.skillLst[type-1].skillId, true);
        }
    }
    /// <summary>
    /// 随机改变几张卡牌的mp消耗
    /// </summary>
    /// <param name="count">改变卡牌的张数</param>
    /// <param name="changenum">改变mp消耗</param>
    public override void CardCostChange(int count, int changenum)
    {
        //正数增加，负数减少，需要隐藏敌人卡牌的mp时只给敌人添加技能，选择少的数量替换
        base.CardCostChange(count, changenum);
        // The count cap and the distinct random slot choice match LossCardsByCount.
        if (count >= 4)
        {
            count = 4;
        }
        count = count > ObjectData.pet.skillLst.Count ? ObjectData.pet.skillLst.Count : count;
        int i = 0;
        int[] indexs = new int[count];
        while (i < count)
        {
            //最后技能数量不超过4，最初预估可以通过设置敌人技能数量为5实现三个技能隐藏mp
            int type = UnityEngine.Random.Range(1, ObjectData.pet.skillLst.Count >= 4 ? 5 : ObjectData.pet.skillLst.Count+1);
            bool picked = false;
            foreach (var v in indexs)
            {
                if (v == type)
                    picked = true;
            }
            if (picked)
                continue;
            i++;
            indexs[i-1] = type;
            type--;
            // The change is added, then clamped to 0..10. For example, 8 + 5 gives 13, which
            // becomes 10, and 2 - 5 gives -3, which becomes 0.
            ObjectData.pet.skillLst[type].skillMpCostChange += changenum;
            ObjectData.pet.skillLst[type].skillMpCostChange =(ObjectData.pet.skillLst[type].skillMpCostChange>10)?10 : ObjectData.pet.skillLst[type].skillMpCostChange;
            ObjectData.pet.skillLst[type].skillMpCostChange =(ObjectData.pet.skillLst[type].skillMpCostChange<0)?0 : ObjectData.pet.skillLst[type].skillMpCostChange;
        }
    }
}
