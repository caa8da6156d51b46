/*
 * Holds one character's active buffs. AddBuff builds a LuaBuff from the buff table, drops it when
 * MutexState rejects the id, and otherwise Inits and stores it. Update, SkillDamage and ClearBuff
 * collect the buffs to remove into the shared _tempLst and release them after the loop, so those
 * loops do not change _buffLst while walking it. Release calls Destroy and then drops the buff
 * from the list.
 */
using System;
using System.Collections.Generic;
using CALMENO;
using UnityEngine;
using UnityGameFramework.Runtime;

public class BuffManager
{
    private XCharacter _self;
    private List<BuffBase> _buffLst = new List<BuffBase>();
    private List<BuffBase> _tempLst = new List<BuffBase>();

    public BuffManager(XCharacter self)
    {
        _self = self;
        _buffLst.Clear();
    }

    public void AddBuff(int Id, XCharacter caster, DRmagic skill)
    {
        DRbuff buff = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRbuff>().GetDataRow(x => x.Id == Id);
        if (buff == null)
        {
            return;
        }

        BuffBase b = new LuaBuff(buff, _self, caster, skill);
        if (b == null)
        {
            return;
        }

        // Init runs only after this check, so a rejected buff applies no states.
        if (!_self.MutexState(Id))
        {
            return;
        }

        b.Init();
        _buffLst.Add(b);
    }

    public int HasBuffCount(int Id)
    {
        int count = 0;
        for (int i = 0; i < _buffLst.Count; i++)
        {
            if (_buffLst[i]._config.Id == Id)
            {
                count++;
            }
        }
        return count;
    }

    public int HasBuffCountByType(int type)
    {
        int count = 0;
        for (int i = 0; i < _buffLst.Count; i++)
        {
            if (_buffLst[i]._config.Type == type)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Tags are compared by equality, not as bit flags.
    /// </summary>
    public int HasBuffCountByTag(int tag)
    {
        int count = 0;
        for (int i = 0; i < _buffLst.Count; i++)
        {
            if (_buffLst[i]._config.Tags == tag)
            {
                count++;
            }
        }
        return count;
    }

    public void Release()
    {
        for (int i = 0; i < _buffLst.Count; i++)
        {
            _buffLst[i].Destroy();
        }
        _buffLst.Clear();
    }

    public void Release(BuffBase buff)
    {
        buff.Destroy();
        _buffLst.Remove(buff);
    }
    
    /// <summary>
    /// Matches are collected first because Release removes entries from _buffLst.
    /// </summary>
    public void ClearBuff(int tag)
    {
        _tempLst.Clear();
        for (int i = 0; i < _buffLst.Count; i++)
        {
            if (_buffLst[i]._config.Tags == tag)
            {
                _tempLst.Add(_buffLst[i]);
            }
        }
        for (int i = 0; i < _tempLst.Count; i++)
        {
            Release(_tempLst[i]);
        }
    }

    internal void AddTemp(BuffBase buffBase)
    {
        _tempLst.Add(buffBase);
    }

    /// <summary>
    /// A buff that both reports done and times out is queued once, so Destroy runs on it once.
    /// </summary>
    public void Update()
    {
        // Cleared first because SkillDamage and ClearBuff reuse this list. Expiry is start plus
        // persist time, so a buff started at 10 with a 9-second persist time goes at the first
        // Update after 19.
        _tempLst.Clear();
        for (int i = 0; i < _buffLst.Count; i++)
        {
            if (_buffLst[i].Update())
            {
                _tempLst.Add(_buffLst[i]);
            }
            else if (Time.time > _buffLst[i]._surviveTime + _buffLst[i]._persistTime)
            { //持续时间结束
                _tempLst.Add(_buffLst[i]);
            }
        }

        for (int i = 0; i < _tempLst.Count; i++)
        {
            Release(_tempLst[i]);
        };
    }

    /// <summary>
    /// Passes the value through each buff in list order, each one reading the previous result.
    /// Buffs that queue themselves during the pass are released afterwards.
    /// </summary>
    internal int SkillDamage(int value, XCharacter attacker, DRmagic skill)
    {
        _tempLst.Clear();
        for (int i = 0; i < _buffLst.Count; i++)
        {
            value = _buffLst[i].SkillDamage(value, attacker, skill);
        }
        for (int i = 0; i < _tempLst.Count; i++)
        {
            Release(_tempLst[i]);
        };
        return value;
    }
    
    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public List<BuffBase> GetBuffList()
    {
        return _buffLst;
    }
    
    /// <summary>
    /// Removes up to count randomly chosen matching buffs. The count is checked after each removal,
    /// so a count of 0 or less still removes one buff when any match.
    /// </summary>
    public void ClearBuffByTag(int tag, int count)
    {
        List<BuffBase> tempBuffList = new List<BuffBase>();
        for (int i = 0; i < _buffLst.Count; i++)
        {
            if (_buffLst[i]._config.Tags == tag)
            {
                tempBuffList.Add(_buffLst[i]);
            }
        }

        int tempCount = count;
        while (tempBuffList.Count > 0)
        {
            // The int overload excludes its maximum, so index is always within the list.
            int index = UnityEngine.Random.Range(0, tempBuffList.Count);
            Release(tempBuffList[index]);
            tempBuffList.RemoveAt(index);
            tempCount -= 1;
            if (tempCount <= 0)
            {
                break;
            }
        }
    }
    
    /// <summary>
    /// Works like ClearBuffByTag, but matches on Type.
    /// </summary>
    public void ClearBuffByType(int type, int count)
    {
        List<BuffBase> tempBuffList = new List<BuffBase>();
        for (int i = 0; i < _buffLst.Count; i++)
        {
            if (_buffLst[i]._config.Type == type)
            {
                tempBuffList.Add(_buffLst[i]);
            }
        }

        int tempCount = count; 
        while (tempBuffList.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, tempBuffList.Count);
            Release(tempBuffList[index]);
            tempBuffList.RemoveAt(index);
            tempCount -= 1;
            if (tempCount <= 0)
            {
                break;
            }
        }
    }
}
