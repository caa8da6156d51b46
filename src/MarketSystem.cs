/*
 * Keeps the client's copy of the direct-purchase shop, keyed by each item's index. onReqMarketList
 * replaces the whole table from the server's reply to reqMarketList, and onUpdateMarket replaces
 * single entries already in it. reqBuyMarket sends the chosen quantities, and the result comes
 * back through onReqBuyMarket as an event.
 */
using System;
using System.Collections.Generic;

using KBEngine;

public class MarketSystem:QuestSystem
{
    //商店直购信息列表
    private Dictionary<int, TMarketItemInfos> m_MarketItemLst = new Dictionary<int, TMarketItemInfos>();
    
    public Dictionary<int, TMarketItemInfos> ShopList
    {
        get { return m_MarketItemLst; }
        // A null assignment is ignored, so the table is never null.
        set
        {
            if (value != null)
                m_MarketItemLst = value;
        }
    }

    public override void __init__()
    {
        base.__init__();
        
       
    }

    public void onUpdateMarket(object infos)
    {
        var markeitem = new TMarketItemInfos((Dictionary<string, Object>)infos);
        // An update for an index not in the table is dropped; only a full list reply adds entries.
        if (m_MarketItemLst.ContainsKey(markeitem.index))
        {
            m_MarketItemLst[markeitem.index] = markeitem;
        }
    }

    #region 请求或接收商场直购列表
    public void onReqMarketList(Dictionary<string, Object> infos)
    {
        m_MarketItemLst.Clear();

        var values = (List<Object>)infos["values"];
        for (int i = 0; i < values.Count; i++)
        {
            var info = new TMarketItemInfos((Dictionary<string, Object>)values[i]);
            // Dictionary.Add throws on a repeated index, which leaves the table partly filled.
            m_MarketItemLst.Add(info.index, info);
        }
    }
    public void reqMarketList()
    {
        baseCall("reqMarketList");
    }
    #endregion
    #region 请求或接收购买直购道具
    public void reqBuyMarket(Dictionary<int,int> buyLst)
    {
        List<Object> items = new List<object>();
        // Each key is an item index and its value is the quantity; for example, {3:2} becomes one
        // entry with index 3 and buyCount 2.
        foreach (int i in buyLst.Keys)
        {
            Dictionary<string, System.Object> infos = new Dictionary<string, System.Object>();
            infos.Add("index", i);
            infos.Add("buyCount", buyLst[i]);
            items.Add(infos);
        }
        Dictionary<string, System.Object> buyMarketInfo = new Dictionary<string, System.Object>();
        buyMarketInfo.Add("values", items);

        baseCall("reqBuyMarket", buyMarketInfo);
    }

    public void onReqBuyMarket(int code,int args)
    {
        KBEngine.Event.fireOut("onReqBuyMarket", code, args);
    }
    #endregion
}
