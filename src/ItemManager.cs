/*
 * Keeps the player's items, keyed by serial, in step with the server. ReqItemList asks for the
 * full list and onReqItemList replaces the store with it. onAddItem, onUpdateItem and onRemoveItem
 * apply single changes and fire events for listeners. The last instance to run __init__ is
 * published as IM for global reads.
 */
using System;
using System.Collections.Generic;
using KBEngine;

public class ItemManager : MarketSystem
{
    /// <summary>
    /// Null until an instance runs __init__.
    /// </summary>
    public static ItemManager IM;

    //玩家持有道具列表
    protected Dictionary<UInt64, TItemInfos> m_ItemLst = new Dictionary<ulong, TItemInfos>();
    public Dictionary<UInt64, TItemInfos> Itemlist
    {
        get { return m_ItemLst; }
    }

    public int BadgeCount
    {
        get
        {
            int counts = 0;
            foreach (TItemInfos item in m_ItemLst.Values)
            {
                if(item.itemID == 990003)
                {
                    // The count of each matching stack is cast to int and added, so the total
                    // covers every stack with ID 990003.
                    counts += (int)item.itemCount;
                }
            }
            return counts;
        }
    }

    

    public override void __init__()
    {
        base.__init__();
        IM = this;
    }

    public void ReqItemList()
    {
        baseCall("reqItemList");
    }

    public void onReqItemList(Dictionary<string, Object> infos)
    {
       
        // The reply is a full snapshot, so the old store is cleared first; a repeated serial in
        // one reply makes Dictionary.Add throw.
        m_ItemLst.Clear();
        var values = (List<Object>)infos["values"];
        for (int i = 0; i < values.Count; i++)
        {
            var item = new TItemInfos((Dictionary<string, Object>)values[i]);
            m_ItemLst.Add(item.serial, item);
        }
    }

    public void onGetRewards(Dictionary<string,Object> infos,int itemID, int source)
    {
        Dictionary<int, itemGetInfo> items = new Dictionary<int, itemGetInfo>();
        var values = (List<Object>)infos["values"];
        for (int i = 0; i < values.Count; i++)
        {
            var item = new itemGetInfo((Dictionary<string, Object>)values[i]);
            // Entries are keyed by item ID, so two entries with the same ID in one reward throw.
            items.Add(item.ItemID, item);
        }
        Event.fireOut("OnGetRewards", items,itemID,source);
    }

    public void onUpdateItem(object infos, int source)
    {
        var item = new TItemInfos((Dictionary<string, Object>)infos);
        // Updates for unknown serials are dropped, but OnItemChange still fires.
        if (m_ItemLst.ContainsKey(item.serial))
        {
            m_ItemLst[item.serial] = item;
            Event.fireOut("onUpdateItem", item, source);
        }


        KBEngine.Event.fireOut("OnItemChange");
    }

    public void onAddItem(object infos, int source)
    {
        var item = new TItemInfos((Dictionary<string, Object>)infos);
       
        
        // Serials already held are ignored, and OnItemChange fires in either case.
        if (!m_ItemLst.ContainsKey(item.serial))
        {
            m_ItemLst.Add(item.serial, item);
            Event.fireOut("onAddItem", item,source);
        }
        KBEngine.Event.fireOut("OnItemChange");
    }

    public void onRemoveItem(UInt64 serial)
    {
        if(m_ItemLst.ContainsKey(serial))
        {
            TItemInfos item = m_ItemLst[serial];
            m_ItemLst.Remove(serial);
            // Listeners get onUpdateItem with source 150 for the removed item before onRemoveItem
            // with its serial.
            Event.fireOut("onUpdateItem", item, 150);
            Event.fireOut("onRemoveItem", serial);      
        }
    }

    #region 使用道具
    public void reqUserItem(int itemID, UInt64 count)
    {
        baseCall("reqUserItem", itemID, count);
    }

    public void onReqUseItem(int code)
    {
        Event.fireOut("onReqUseItem", code);
    }
    #endregion

}
