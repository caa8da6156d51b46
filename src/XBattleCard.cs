/*
 * Base logic for battle cards: it finds the border child on show and holds the trail object and
 * the resting rotation endeuler. It also declares virtual hooks for cost, type, effect origin,
 * lighting and skill start, whose defaults give no origin, type -1, no cost and no start.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;

using UnityGameFramework.Runtime;
using CALMENO;
using KBEngine;
using GameFramework.Resource;

public class XBattleCard : EntityLogic
{
    public GameObject cardtrail;
    public GameObject border;
    float start;
    public Vector3 endeuler;

    float border_a_range;
    bool ligher;

    public virtual Vector3 GetPosition()
    {
        return Vector3.zero;
    }
    /// <summary>
    /// 传递参数，技能开始演出
    /// 按键判定
    /// </summary>
    public virtual bool SkillStart()
    {
        return false;
    }
    /// <summary>
    /// 获取卡牌类型
    /// </summary>
    /// <returns></returns>
    public virtual int GetCardType()
    {
        return -1;
    }
    /// <summary>
    /// 判断是否耗费
    /// </summary>
    public virtual bool enoughcost()
    {
        return false;
    }
    public virtual void lighton()
    {

    }
    public virtual void lightoff()
    {

    }

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);

        start = Time.time;
        // The border must be a direct child named "border"; subclasses call base.OnShow before
        // they toggle it.
        border = transform.FindChild("border").gameObject;

    }
}
