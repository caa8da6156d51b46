/*
 * Base for timed buffs on a character. The constructor stamps the start time and derives the
 * duration from config and the caster's skill level. Init applies the configured states and the
 * show effect, and Destroy removes those states. BuffManager releases a buff when its Update
 * returns true or its duration runs out.
 */
using CALMENO;
using UnityEngine;
using UnityGameFramework.Runtime;

public abstract class BuffBase
{
    public DRbuff _config;
    public XCharacter _self;
    public XCharacter _caster;
    public float _surviveTime;
    public DRmagic _skillCfg;
    public float _tempTime;
    public float _persistTime = -1;
    public float _tickTime = 1;
    public float _damageRate = 1;

    public BuffBase(DRbuff buff, XCharacter self, XCharacter caster, DRmagic skill)
    {
        _config = buff;
        _self = self;
        _caster = caster;
        _surviveTime = Time.time;
        _skillCfg = skill;
        // Duration is PersistTime[0] + (level-1)*PersistTime[1]. For example, 5 and 2 at level 3
        // give 9 seconds. A null skill looks up skill id 1.
        _persistTime = buff.PersistTime[0] + (caster.GetSkillInfo(skill == null ? 1 : skill.Id).level - 1) * buff.PersistTime[1];
        _tickTime = 1f;
        // The rate is in units of 1/10000, so 10000 means full damage.
        _damageRate = 10000f;
    }

    public virtual void Init()
    {
        for (int i = 0; i < _config.States.Count; i++)
        {
            _self.AddState(_config.States[i]);
        }
        _self.EffectMgr.AddEffect(_config.Effect_Show);
    }

    public virtual bool Update()
    {
        return false;
    }

    public virtual void Destroy()
    {
        for (int i = 0; i < _config.States.Count; i++)
        {
            _self.RemoveState(_config.States[i]);
        }
    }

    public virtual void SetTickTime(float value)
    {
        _tickTime = value;
    }

    public virtual void SetPersistTime(float value)
    {
        _persistTime = value;
    }

    /// <summary>
    /// Resets the start time so that the full persist time counts again from now.
    /// </summary>
    public virtual void RefreshPersistTime()
    {
        _surviveTime = Time.time;
    }

    public virtual void Execute(XCharacter self, XCharacter caster, int value)
    {
        // Example: a rate of 5000 with a value of 37 gives floor(18.5) = 18.
        value = Mathf.FloorToInt(_damageRate * value / 10000f);
        self.Damage(value, caster, _skillCfg);
    }

    public virtual int SkillDamage(int value, XCharacter attacker, DRmagic skill)
    {
        return value;
    }
    
    /// <summary>
    /// Queues this buff on the manager's temp list. BuffManager.SkillDamage releases the queued
    /// buffs after its pass.
    /// </summary>
    public virtual void AddToRemoveTemp()
    {
        _self.BuffMgr.AddTemp(this);
    }
}
