/*
 * SkillEffectInfo bundles the caster, the target, the effect config and the skill id. EffectBase
 * gets its owning EffectManager as userData and finds its effect id by its own entity id in
 * EffLst. Once Duration seconds have passed, it asks that manager to remove it; a Duration of 0 or
 * less keeps it.
 */
using CALMENO;
using UnityEngine;
using UnityGameFramework.Runtime;

//特效信息
public class SkillEffectInfo
{
    public EntityController self;
    public EntityController target;
    public DReffect dre;
    public int skillid;
}

public class EffectBase : EntityLogic
{
    protected DReffect _cfg;
    protected EntityController _self;
    protected float _createTime;

    public EffectBase()
    {
    }

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        // Without an EffectManager, OnShow returns before the start time and config are set.
        EffectManager _mgr = userData as EffectManager;
        if (_mgr == null)
        {
            return;
        }
            
        _createTime = Time.time;
        _self = _mgr.Self;
        // EffLst maps entity id to effect id, so this entity's own id selects its config row.
        _cfg = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DReffect>().GetDataRow(x => x.Id == _mgr.EffLst[Entity.Id]);
    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        if (_cfg.Duration > 0 && _createTime + _cfg.Duration < Time.time)
        {
            //effect time ,kill effect itself;
            _self.EffectMgr.RemoveEffect(this.Entity.Id);
        }
    }
}
