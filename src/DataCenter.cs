/*
 * Global static values; gold is read from ItemManager.IM's item list, so ItemManager must have
 * been initialised first, or IM is null and the read throws.
 */
using System;
using System.Collections.Generic;
using KBEngine;
using UnityEngine;
/// <summary>
/// 全局变量，任何地方都能直接访问
/// </summary>
public static class DataCenter
{
    public static ulong GOLD
    {
        get
        {
            // Reset on every read; with several ID 990001 items the last one enumerated wins, and
            // with none the result is 0.
            _gold = 0;
            foreach (TItemInfos t in ItemManager.IM.Itemlist.Values)
            {
                if (t.itemID == 990001)
                {
                    _gold = t.itemCount;
                }
            }
            return _gold;
        }
        set
        {
            foreach (TItemInfos t in ItemManager.IM.Itemlist.Values)
            {
                if (t.itemID == 990001)
                {
                    _gold = t.itemCount;
                }
            }
        }
    }

    private static ulong _gold;
}
