/*
 * Runs a battle character: stats in a CPetDBInfo, behaviour in a per-entity FSM, with buff and
 * effect managers beside them. Incoming hits pass through the buff manager and are scaled by the
 * card-level table and by attacker and defender modifiers. They then lower HP and either report
 * death to the BattleComponent or fire Damaged into the FSM. Skills run through a nested Skill
 * object built by UsingSkill. Key frames, SetCollideSpeed, StartSpellChannel and StartAreaEffect
 * act on that object, so UsingSkill must come first.
 */
using GameFramework;
using GameFramework.Event;
using GameFramework.Fsm;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;
using CALMENO;
using static DROutfits;

public class XCharacter : EntityLogic
{
    public int MagicResumeSpeed
    {
        get
        {
            return magicresumespeed;
        }

        private set
        {
            magicresumespeed = value;
        }
    }
    protected CPetDBInfo _petInfo;
    /// <summary>
    /// _states maps a state id to a count; a state is on only when it is present with a count above
    /// zero.
    /// </summary>
    public bool HasState(int v)
    {
        return _states.ContainsKey(v) && _states[v] > 0;
    }

    /// <summary>
    /// A state is added with count 1 only when it is absent and MutexState allows it, and only then
    /// does AP.AddState reach the FSM. Adding a state that is already present does nothing, so this
    /// method never raises a count above 1.
    /// </summary>
    public void AddState(int v)
    {
        bool bAdd = false;
        bool b = MutexState(v);
        if (!_states.ContainsKey(v) && b)
        {
            _states.Add(v, 0);
            bAdd = true;
            _states[v]++;
        }

        if (bAdd)
        {
            _fsm.FireEvent(this, (int)AP.AddState, v);
        }
    }

    /// <summary>
    /// An absent id is ignored. Because AddState caps a count at 1, one call normally drops the
    /// entry and fires AP.RemoveState with the id.
    /// </summary>
    public void RemoveState(int v)
    {
        if (!_states.ContainsKey(v))
        {
            return;
        }
        _states[v]--;
        if (_states[v] <= 0)
        {
            _states.Remove(v);

            _fsm.FireEvent(this, (int)AP.RemoveState, v);
        }
    }

    //检查是否互斥
    public bool MutexState(int v)
    {
        // The result does not depend on v: every new state is refused while eff.dragsle is held
        // with a positive count, and allowed otherwise.
        if (_states.ContainsKey((int)eff.dragsle))
        {
            if (_states[(int)eff.dragsle] > 0)
            {
                return false;
            }

        }


        return true;
    }
    //被动恢复
    public void Resume(int value)
    {

        // Zero or negative values are ignored, so this only ever raises HP, capped at maxHp.
        if (value <= 0)
            return;
        //5、计算实际增加的Hp值
        _petInfo.currentHp += value;

        //6、修正缺省值
        if (_petInfo.currentHp > _petInfo.maxHp)
            _petInfo.currentHp = _petInfo.maxHp;

    }
    public void ChangeMP(int value)
    {
        // The value is signed and the result is clamped to 0..maxMP; e.g. currentMP 5, maxMP 20
        // and value -8 give 0.
        _petInfo.currentMP += value;
        if (_petInfo.currentMP > _petInfo.maxMP)
        {
            _petInfo.currentMP = _petInfo.maxMP;
        }
        if (_petInfo.currentMP < 0)
        {
            _petInfo.currentMP = 0;
        }
    }

    public void SkillDamage(int value, XCharacter attacker, DRmagic skill)
    {
        // The target's buff manager adjusts the raw value, given the attacker and skill, before
        // the normal settlement runs.
        value = _buffManager.SkillDamage(value, attacker, skill);
        Damage(value, attacker, skill);
    }

    //攻击数值结算 
    public void Damage(int value, XCharacter attacker, DRmagic skill)
    {
        //闪避
        if (_fsm.CurrentState == _fsm.GetState<DodgeState>())
        {
            return;
        }

        // With no attacker or no skill, the value is applied unscaled as raw HP loss.
        if (attacker == null || skill == null)
        {
        }
        else
        {
            // The defender's intensity for the skill type selects the card-level row; its DmgR is
            // the base multiplier in units of 1/10000.
            var lv = _petInfo.intensity[skill.Type];
            // 匹配比例
            var dr = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRcardlevel>().GetDataRow(x => x.Level == lv);
            int blvtimes = dr.DmgR;

            blvtimes = blvtimes + attacker._petInfo.damageAddition[skill.Type] - _petInfo.damageReduction[skill.Type];
            // For example, DmgR 10000 plus attacker addition 500 minus defender reduction 1500
            // gives 9000, so a value of 200 becomes 200*9000/10000 = 180 with integer division,
            // before the fixed additions and reductions.
            value = (value * blvtimes) / 10000;
            value = value + attacker._petInfo.damageFixedAddition[skill.Type] - _petInfo.damageFixedReduction[skill.Type];
            // Reductions larger than the damage leave no damage rather than a negative value that
            // would heal.
            value = System.Math.Max(Mathf.FloorToInt(value), 0);

        }
        // HP can go below zero. Reaching zero or less reports death to the BattleComponent instead
        // of firing AP.Damaged.
        _petInfo.currentHp -= value;
        if (_petInfo.currentHp <= 0)
        {
            GameEntry.GetComponent<BattleComponent>().Death(Entity.Id);
        }
        else
        {
            _fsm.FireEvent(this, (int)AP.Damaged);
        }
    }

    public CharacterController Controller { get { return _controller; } }
    public IFsm<XCharacter> Fsm { get { return _fsm; } }
    public BuffManager BuffMgr { get { return _buffManager; } }
    public EffectManager EffectMgr { get { return _effectManager; } }
    public CPetDBInfo PetInfo { get { return _petInfo; } }

    protected IFsm<XCharacter> _fsm;
    protected CAnimator _animator;
    protected CharacterController _controller;
    protected Dictionary<int, int> _states;
    protected BuffManager _buffManager;
    protected EffectManager _effectManager;
    /// <summary>
    /// While this is true, OnUpdate regenerates MP on a timer.
    /// </summary>
    protected bool MagicResume;
    /// <summary>
    /// Seconds accumulated toward the next MP tick.
    /// </summary>
    private float resumetime;
    private int magicresumespeed = 2;
    /// <summary>
    /// The Skill from the most recent UsingSkill call; SkillKeyFrame, SetCollideSpeed,
    /// StartSpellChannel and StartAreaEffect all act on it.
    /// </summary>
    private Skill skill;

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        // InitFsm is the virtual hook run before the managers and the state table exist; AddState
        // or RemoveState before OnShow has no _states to use.
        InitFsm();
        _controller = GetComponent<CharacterController>();
        _buffManager = new BuffManager(this);
        _states = new Dictionary<int, int>();
        // Death events go to every character; OnDeath filters them by entity id.
        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.Death, OnDeath);

    }


    protected internal override void OnHide(object userData)
    {
        base.OnHide(userData);

        // The FSM is registered under the entity id as a string, and it is destroyed by that name
        // only if it exists.
        if (GameEntry.GetComponent<FsmComponent>().HasFsm<XCharacter>(Entity.Id.ToString()))
        {
            GameEntry.GetComponent<FsmComponent>().DestroyFsm<XCharacter>(Entity.Id.ToString());
        }
        _animator = null;
        _controller = null;
        // OnHide relies on OnShow having created _buffManager and _states.
        _buffManager.Release();
        _states.Clear();

        _effectManager.Release();
        GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.Death, OnDeath);

    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        if (_animator != null)
        {
            _animator.Update();
        }

        if (_buffManager != null)
        {
            _buffManager.Update();
        }
        if (MagicResume)
        {
            // Real elapsed time is used. The timer resets to 0 rather than carrying the remainder,
            // so with a 1 s tick and 0.4 s frames MP rises at 1.2 s, 2.4 s and so on, capped at
            // maxMP.
            resumetime += realElapseSeconds;
            if (resumetime >= _petInfo.mpResumeTick)
            {
                _petInfo.currentMP += _petInfo.mpResumeSpeed;
                resumetime = 0f;

                if (_petInfo.currentMP > _petInfo.maxMP)
                {
                    _petInfo.currentMP = _petInfo.maxMP;
                }
            }
        }

    }

    /// <summary>
    /// Virtual hooks whose base bodies do nothing; MoveTo reports success.
    /// </summary>
    public virtual bool MoveTo(Vector3 endPos, float v)
    {
        return true;
    }
    public virtual void SetMoveSpeed(float speed)
    {

    }

    public virtual void InitFsm()
    {

    }



    /// <summary>
    /// Sets the move speed, replaces the FSM's "RunSpeed" data with runspeed, then has the current
    /// skill fire AP.Collide with its target and magic row.
    /// </summary>
    public void SetCollideSpeed(float movespeed, float runspeed)
    {
        this.SetMoveSpeed(movespeed);
        Fsm.RemoveData("RunSpeed");
        Fsm.SetData<VarFloat>("RunSpeed", runspeed);
        skill.StartCollide();
    }

    //死亡后处理
    private void OnDeath(object sender, GameEventArgs e)
    {
        // Only the character whose entity id matches moves its own FSM to death handling.
        var ee = e as DeathEventArgs;
        if (ee.ID == Entity.Id)
        {
            _fsm.FireEvent(this, (int)AP.Death);
        }

    }
    private void OnBruise(int Damage)
    {
        // Applies damage straight to HP with no dodge, scaling or buff step, then reports death or
        // fires Damaged as Damage does.
        _petInfo.currentHp -= Damage;
        if (_petInfo.currentHp <= 0)
        {
            GameEntry.GetComponent<BattleComponent>().Death(Entity.Id);
        }
        else
        {
            _fsm.FireEvent(this, (int)AP.Damaged);
        }
    }

    public void PlayAnimation(string aniName, float speed = 1, bool bRepeat = false, PlayOnceFinised playCallBack = null, object[] parms = null, int keyframe = -10000)
    {
        // Nothing plays when no animator is set.
        if (_animator != null)
        {
            _animator.PlayAction(aniName, speed, bRepeat, playCallBack, parms);
        }
    }

    public void UsingSkill(DRmagic dr, PlayOnceFinised OnFinshed)
    {
        // Each use replaces the previous Skill object, so SkillKeyFrame afterward runs the new
        // object's handlers.
        skill = new Skill(dr, this);
        skill.StartSkill(OnFinshed);
    }
    public void SkillKeyFrame()
    {
        // Animation key frames call this to run whatever handlers the current skill has attached.
        skill.SkillKeyFrame();
    }

    public static DRcardlevel GetDRCardLevel(int id)
    {
        return GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRcardlevel>().GetDataRow(x => x.Level == id);
    }
    public CPetSkillDBInfo GetSkillInfo(int id)
    {
        // Returns the first skill entry with this id, or null when there is none.
        return _petInfo.skillLst.Find(x => x.skillId == id);
    }

    public bool CheckIsMiss(DRmagic skill)
    {
        //判断是否命中
        XCharacter target = GameEntry.GetComponent<EntityComponent>().GetEntity(GameEntry.GetComponent<BattleComponent>().GetTarget(Entity.Id)).GetComponent<XBattleObject>();
        // Returns true for a miss. A null skill always misses and a Hitratio of 0 always hits.
        if (skill == null)
        {
            return true;
        }

        if (skill.Hitratio == 0)
        {
            return false;
        }
        // Hit chance is in units of 1/10000. For example, 9000 - 500 - 1000 = 7500 hits when the
        // roll in 0..9999 is at most 7500.
        int hasMiss = skill.Hitratio - _petInfo.missOdds - target._petInfo.Evasion;

        if (hasMiss < UnityEngine.Random.Range(0, 10000))
        {
            return true;
        }
        return false;
    }

    public void StartSpellChannel(float time)
    {
        skill.StartSpellChannel(time);
    }

    public void StartAreaEffect(float frame)
    {
        skill.StartAreaEffect(frame);
    }
    public void SetEvasion(int Evasion)
    {
        // Adds rather than assigns, so a negative argument lowers Evasion; +500 followed by -500
        // restores it.
        _petInfo.Evasion += Evasion;
    }
    public virtual void LossCardById(int skillid, bool isfallen = false)
    {

    }
    public virtual void LossCardsByCount(int count)
    {

    }

    public virtual void CardCostChange(int count, int changenum)
    {

    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Unity calls this when the CharacterController hits a collider while moving. The hit
        // GameObject is the event data here, while StartCollide fires the same event with
        // CollideArgs.
        _fsm.FireEvent(this, (int)AP.Collide, hit.gameObject);
    }

    /// <summary>
    /// Runs one use of a DRmagic row: it resolves the battle target, loads action rows, spawns
    /// effects and attaches key-frame handlers. Attack, collide, magic and shoot play one action;
    /// spell channel plays three in sequence; teleportation plays one and then changes state.
    /// </summary>
    class Skill
    {
        public delegate void skill_delegate();
        /// <summary>
        /// Handlers are attached per skill type. skill_attack detaches only after a hit and
        /// skill_magic only when no effect was spawned, so otherwise they run again on the next key
        /// frame.
        /// </summary>
        public skill_delegate SkillKeyFrame;
        private DRmagic dr;
        private DRaction dra;
        private DRaction[] dras;
        /// <summary>
        /// Effect rows of the action last given to ShowSkeletonEffect; empty at first.
        /// </summary>
        private DReffect[] dre;
        private XCharacter self;
        private XCharacter target;
        /// <summary>
        /// Entity id of the last skillnormal effect spawned by skill_magic, -1 until then;
        /// StartAreaEffect looks it up.
        /// </summary>
        private int CurrentEffectId;
        public Skill(DRmagic dr, XCharacter self)
        {
            this.dr = dr;
            this.self = self;
            dra = null;
            dras = null;
            dre = new DReffect[0];
            this.target = null;
            this.SkillKeyFrame = null;
            CurrentEffectId = -1;
        }

        public void StartSkill(PlayOnceFinised OnFinshed)
        {
            XCharacter target = GameEntry.GetComponent<EntityComponent>().GetEntity(GameEntry.GetComponent<BattleComponent>().GetTarget(self.Entity.Id)).GetComponent<XBattleObject>();
            // The target is resolved once, at skill start, and kept for buffs and collide
            // arguments.
            this.target = target;

            // A non-zero Bruise id replaces any "bruiseid" data already on the target's FSM.
            if (dr.Bruise != 0)
            {
                //中毒/燃烧
                target.Fsm.RemoveData("bruiseid");
                target.Fsm.SetData<VarInt>("bruiseid", dr.Bruise);
            }
            // Skill types not listed here attach no handler and play nothing.
            switch (dr.SkillType)
            {
                case (int)SkillType.Attack:
                    SkillKeyFrame += skill_attack;
                    OnceSkill(OnFinshed);
                    break;
                case (int)SkillType.Collide:
                    SkillKeyFrame += skill_Collide;
                    OnceSkill(OnFinshed);
                    break;
                case (int)SkillType.Magic:
                    SkillKeyFrame += skill_magic;
                    OnceSkill(OnFinshed);
                    break;
                case (int)SkillType.Shoot:
                    SkillKeyFrame += skill_shoot;
                    OnceSkill(OnFinshed);
                    break;
                case (int)SkillType.SpellChannel:
                    {
                        // SpellChannel only loads its action rows here; StartSpellChannel plays
                        // them later.
                        dras = new DRaction[dr.Attack.Count];
                        int temp = 0;
                        foreach (var id in dr.Attack)
                        {
                            var dratemp = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRaction>().GetDataRow(x => x.Id == id);
                            // Ids with no row are skipped, which leaves null slots at the end of
                            // dras.
                            if (dratemp != null)
                            {
                                dras[temp++] = dratemp;
                            }
                        }
                        break;
                    }
                case (int)SkillType.Teleportation:
                {

                    dras = new DRaction[dr.Attack.Count];
                    int temp = 0;
                    foreach (var id in dr.Attack)
                    {
                        var dratemp = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRaction>().GetDataRow(x => x.Id == id);
                        if (dratemp != null)
                        {
                            dras[temp++] = dratemp;
                        }
                    }
                    // When the first action finishes, skillnormal effects are added, the FSM
                    // switches to TeleportationState, and AP.Teleportation carries the magic row
                    // and all action rows.
                    ShowSkeletonEffect(dras[0]);
                    self.PlayAnimation(dras[0].Name, 1, false, (object[] obj) =>
                        {
                            SkillEffectInfo info = new SkillEffectInfo();
                            // dre is filled by ShowSkeletonEffect only when the action's first
                            // effect id is non-zero; otherwise it is still empty here.
                            foreach (var d in dre)
                            {
                                if (d.Type == (int)DReffectType.skillnormal)
                                {
                                    info.dre = d;
                                    self.EffectMgr.AddEffect(d.Id, info);
                                }
                            }
                            (self.Fsm.CurrentState as BaseFsmState<XCharacter>).ChangeState<TeleportationState>(self.Fsm);
                            self.Fsm.FireEvent(this, (int)AP.Teleportation, new object[] { dr, dras});
                        }
                    );
                    break;
                }
            }
        }

        public void StartSpellChannel(float time)
        {
            // Exactly three actions are needed, used in order: start, a looping channel, and end.
            if (dras.Length != 3)
            {
                return;
            }

            // The channel time rides in the animation params so SpellStartCallback can start the
            // timer when the start action finishes.
            self.PlayAnimation(dras[0].Name, dras[0].Speed, false, SpellStartCallback, new object[] { time });
            ShowSkeletonEffect(dras[0]);
        }

        void OnceSkill(PlayOnceFinised OnFinshed)
        {

            // Only the first Attack id and its first KeyFrame are used; OnFinshed becomes the
            // animator's finish callback.
            dra = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRaction>().GetDataRow(x => x.Id == dr.Attack[0]);
            ShowSkeletonEffect(dra);
            self.PlayAnimation(dra.Name, dra.Speed, false, OnFinshed, null, dra.KeyFrame[0]);


        }

        void skill_attack()
        {

            //2、是否闪避
            if (self.CheckIsMiss(dr))
            {
                return;
            }

            //如果有buff，添加
            if (dr.BuffID != 0)
            {
                // BuffID goes on the target and SelfBuffID on the caster, with the caster and
                // skill given as source for both.
                target._buffManager.AddBuff(dr.BuffID, self, dr);
            }

            if (dr.SelfBuffID != 0)
            {
                self._buffManager.AddBuff(dr.SelfBuffID, self, dr);
            }

            SkillKeyFrame -= skill_attack;
        }

        void skill_shoot()
        {
            SkillEffectInfo info = new SkillEffectInfo();
            // Spawns every skillfly effect loaded for the action at the key frame.
            foreach (var d in dre)
            {
                if (d.Type == (int)DReffectType.skillfly)
                {
                    info.dre = d;
                    self.EffectMgr.AddEffect(d.Id, info);
                }
            }

            SkillKeyFrame -= skill_shoot;
        }

        void skill_Collide()
        {

            SkillKeyFrame -= skill_Collide;
        }

        void skill_magic()
        {
            SkillEffectInfo info = new SkillEffectInfo();
            foreach (var d in dre)
            {
                if (d.Type == (int)DReffectType.skillnormal)
                {
                    info.dre = d;
                    // CurrentEffectId ends up holding the last skillnormal effect, which
                    // StartAreaEffect later reaches.
                    CurrentEffectId = self.EffectMgr.AddEffect(d.Id, info);
                }
            }

            if (CurrentEffectId == -1)
            {
                SkillKeyFrame -= skill_magic;
            }

        }

        void skill_teleportation()
        {

        }

        public void StartCollide()
        {
            CollideArgs args = new CollideArgs();
            args.character = this.target;
            args.self = this.self;
            args.magic = this.dr;
            self.Fsm.FireEvent(this, (int)AP.Collide, args);
        }

        public void StartAreaEffect(float frame)
        {
            // Sets the frame on the SkillEffect_Area component of the effect entity stored by
            // skill_magic.
            var entity = GameEntry.GetComponent<EntityComponent>().GetEntity(CurrentEffectId);
            entity.GetComponent<SkillEffect_Area>().frame = frame;
        }
        void skill_spellchannel()
        {



        }

        void SpellStartCallback(object[] args)
        {
            SkillKeyFrame += skill_spellchannel;
            self.PlayAnimation(dras[1].Name, dras[1].Speed, true, null, null, -dras[1].KeyFrame[0]);
            // For example, StartSpellChannel(2.5f) ends the looping action 2.5 seconds after the
            // start action finishes; WaitForSeconds counts scaled game time.
            GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(SpellContinueCallback((float)args[0]));
            ShowSkeletonEffect(dras[1]);
        }

        IEnumerator SpellContinueCallback(float v)
        {
            yield return new WaitForSeconds(v);
            SkillKeyFrame -= skill_spellchannel;
            // The handler is detached and closekeyframe is called on the animator before the end
            // action plays.
            self._animator.closekeyframe();
            self.PlayAnimation(dras[2].Name, dras[2].Speed, false, SpellEndCallback);
            ShowSkeletonEffect(dras[2]);
        }

        /// <summary>
        /// Once the end action finishes, the FSM returns to ActionState.
        /// </summary>
        void SpellEndCallback(object[] args)
        {
            (self.Fsm.CurrentState as BaseFsmState<XCharacter>).ChangeState<ActionState>(self.Fsm);
        }

        private void ShowSkeletonEffect(DRaction dra)
        {
            // A zero first id leaves dre holding the previous action's rows.
            if (dra.Effects[0] != 0)
            {
                dre = new DReffect[dra.Effects.Count];
                int temp = 0;
                // Walks every effect row and matches it against the id list, so rows come out in
                // table order, and an id repeated in the list adds its row twice.
                foreach (var d in GameEntry.GetComponent<DataTableComponent>().GetDataTable<DReffect>().GetAllDataRows())
                {
                    foreach (var v in dra.Effects)
                    {
                        if (d.Id == v)
                        {
                            dre[temp++] = d;
                        }
                    }
                }
                // The array was sized from the id list; it is cut to the rows found, so ids that
                // have no row leave no null slots.
                System.Array.Resize(ref dre, temp);
                foreach (var d in dre)
                {
                    // Only skillfront effects spawn at once; skillfly and skillnormal rows wait
                    // for key-frame or finish handlers.
                    if (d.Type == (int)DReffectType.skillfront)
                    {
                        self._effectManager.AddEffect(d.Id);
                    }
                }
            }
        }

    }
}
