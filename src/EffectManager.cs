/*
 * Tracks the effect entities spawned for one character. Each AddEffect takes a fresh entity id
 * from a static counter shared by all managers, records it against the effect id, and starts a
 * coroutine that waits the configured Delay before showing the entity in the "Effect" group. The
 * removal methods drop map entries and hide the entities. Because the coroutine rechecks its entry
 * after the delay, a removal made before then cancels the show. Release hides everything and
 * starts a fresh map.
 */
using System;
using System.Collections.Generic;
using CALMENO;
using UnityEngine;
using UnityGameFramework.Runtime;


public class EffectManager
{
    private EntityController _self;
    //加入Dictionary来管理添加的特效guid
    private Dictionary<int, int> _effLst = new Dictionary<int, int>();

    public EffectManager(EntityController self)
    {
        _self = self;
        // The group is created once and then shared by every manager.
        if(GameEntry.GetComponent<EntityComponent>().GetEntityGroup("Effect") == null)
        {
            GameEntry.GetComponent<EntityComponent>().AddEntityGroup("Effect", 0, 0, 0, 0);
        }
    }

    public EntityController Self
    {
        get { return _self; }
    } 

    public Dictionary<int,int> EffLst
    {
        get { return _effLst; }
    } 

    //返回特效Index
    //为了区分同意id的不同特效 每个特效加载要打上序号 key-序号 value-特效id
    public int AddEffect(int Id)
    {
        DReffect effcfg = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DReffect>().GetDataRow(x => x.Id == Id);
        if (effcfg == null)
        {
            // An unknown effect id returns -1 and records nothing.
            return -1;
        }

        // The counter is incremented before use, so the first id is 1000001. Ids are never reused,
        // so the Add below does not meet a duplicate key.
        s_currentIndex++;

        _effLst.Add(s_currentIndex, Id);
        GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(AsyncCreateEffect(s_currentIndex, effcfg));
        return s_currentIndex;
    }

    //extend with userdata for special effect 
    public int AddEffect(int Id, object userdata)
    {
        DReffect effcfg = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DReffect>().GetDataRow(x => x.Id == Id);
        if (effcfg == null)
        {
            return -1;
        }

        s_currentIndex++;

        _effLst.Add(s_currentIndex, Id);
        GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(AsyncCreateEffect(s_currentIndex, effcfg, userdata));
        return s_currentIndex;
    }
    //消除特效guid
    public void RemoveEffect(int entityId)
    {
        if(_effLst.ContainsKey(entityId) == true)
        {
            _effLst.Remove(entityId);
            GameEntry.GetComponent<EntityComponent>().HideEntity(entityId);
        }
    }
    //remove effect by effect id
    public void RemoveOneEffectById(int effectid)
    {
        if(!_effLst.ContainsValue(effectid))
        {
            return;
        }

        // Stops at the first match. Breaking right after the Remove keeps the enumeration from
        // continuing over the changed dictionary.
        foreach(var tmp in _effLst)
        {
            if(tmp.Value == effectid)
            {
                _effLst.Remove(tmp.Key);

                if (GameEntry.GetComponent<EntityComponent>().HasEntity(tmp.Key))
                {
                    GameEntry.GetComponent<EntityComponent>().HideEntity(tmp.Key);
                }
                break;
            }

        }
    }

    public void RemoveAllEffectById(int effectid)
    {
        if(!_effLst.ContainsValue(effectid))
        {
            return;
        }

        // Keys are removed after the loop, since a Dictionary cannot change during foreach.
        List<int> tmpLst = new List<int>();
        foreach(var tmp in _effLst)
        {
            if (tmp.Value == effectid)
            {
                if (GameEntry.GetComponent<EntityComponent>().HasEntity(tmp.Key))
                {
                    GameEntry.GetComponent<EntityComponent>().HideEntity(tmp.Key);
                }

                tmpLst.Add(tmp.Key);
            }
        }
        foreach(var i in tmpLst)
        {
            _effLst.Remove(i);
        }
    }

    private System.Collections.IEnumerator AsyncCreateEffect(int entityId,DReffect cfg)
    {
        yield return new WaitForSeconds(cfg.Delay);

        // This checks by this entity id, so an instance removed during its delay is not shown even
        // when another instance of the same effect is still registered.
        if(!_effLst.ContainsKey(entityId))
        {
            yield break;
        }

        eEffectType effectype = (eEffectType)cfg.Type;
        switch (effectype)
        {
            case eEffectType.None:
                break;
            case eEffectType.Skeleton:
                // This variant passes the manager itself as userData, and EffectBase.OnShow reads
                // that manager.
                GameEntry.GetComponent<EntityComponent>().ShowEntity<SkeletonEffect>(entityId, cfg.AssetPath, "Effect", this);
                break;
        }
        // In this variant, types other than Skeleton show nothing.
        yield return 0;
    }

    //extend with more userdata param especially for skill effect
    private System.Collections.IEnumerator AsyncCreateEffect(int entityId, DReffect cfg, object userdata)
    {
        yield return new WaitForSeconds(cfg.Delay);

        if (!_effLst.ContainsKey(entityId))
        {
            yield break;
        }

        eEffectType effectype = (eEffectType)cfg.Type;
        switch (effectype)
        {
            case eEffectType.None:
                break;
            case eEffectType.Skeleton:          //骷髅特效 - 没有运动轨迹的特效
                GameEntry.GetComponent<EntityComponent>().ShowEntity<SkeletonEffect>(entityId, cfg.AssetPath, "Effect", this);
                break;
            case eEffectType.Fly:               //飞行类特效
                // Apart from Skeleton, every type here gets the caller's userdata rather than the
                // manager.
                GameEntry.GetComponent<EntityComponent>().ShowEntity<SkillEffect_Fly>(entityId, cfg.AssetPath, "Effect",userdata);
                break;
            case eEffectType.Positon:           //定点特效 炸弹
                GameEntry.GetComponent<EntityComponent>().ShowEntity<SkillEffect_Area>(entityId, cfg.AssetPath, "Effect", userdata);
                break;
            case eEffectType.SkeletonPositon:   //骷髅定点特效 单体治疗
                GameEntry.GetComponent<EntityComponent>().ShowEntity<SkillEffect_SkeletonPostion>(entityId, cfg.AssetPath, "Effect", userdata);
                break;
            case eEffectType.Rotate:            //buff特效 自循环
                GameEntry.GetComponent<EntityComponent>().ShowEntity<SkillEffect_Rotate>(entityId, cfg.AssetPath, "Effect", userdata);
                break;
            case eEffectType.FlyBack://飞行回退//飞到目标点后在返回原点
                GameEntry.GetComponent<EntityComponent>().ShowEntity<SkillEffect_FlyBack>(entityId, cfg.AssetPath, "Effect",userdata);
                break;
        }
        yield return 0;
    }

    /// <summary>
    /// Only entities that still exist are hidden.
    /// </summary>
    public void Release()
    {
        if(_effLst == null || _effLst.Count == 0)
        {
            return;
        }

        foreach(var i in _effLst)
        {
            if (GameEntry.GetComponent<EntityComponent>().HasEntity(i.Key))
            {
                //在效果结束后必须同时消除引用对象，不然会触发报错
                GameEntry.GetComponent<EntityComponent>().HideEntity(i.Key);
            }
        }

        // A fresh map means pending coroutines find their keys gone and skip the show.
        _effLst = new Dictionary<int, int>();
    }

    /// <summary>
    /// Static, so ids stay unique across every manager.
    /// </summary>
    static int s_currentIndex = 1000000; // entity id for effect
}
