/*
 * Holds one shop entry's counts and lets the interface move units between remainCount and buyCount
 * while a purchase is being chosen. The server constructor reads the five counts from a
 * dictionary, and CopyTo and CopyFrom copy every field between instances.
 */
using System.Collections.Generic;

public class TMarketItemInfos
{
	public TMarketItemInfos(){}

    public TMarketItemInfos(Dictionary<string, object> infos)
    {
        index = (int)infos["index"];
        itemID = (int)infos["itemID"];
        totalCount = (int)infos["totalCount"];
        remainCount = (int)infos["remainCount"];
        buyCount = (int)infos["buyCount"];
        // New entries start unmarked; isnewinbox is otherwise set only through its setter and the
        // copy methods.
        isnewinbox = false;
    }

    public int index { get; private set; }
    public int itemID { get; set; }
    public int totalCount { get; private set; }
    public int remainCount { get; private set; }
    public int buyCount { get; private set; }

    /// <summary>
    /// Returns the same value as buyCount but has a public setter, which skips the remainCount
    /// adjustment that the step methods make.
    /// </summary>
    public int BuyCount{
        get{
            return buyCount;
        }
        set{
            buyCount = value;
        }

    }

    public bool isnewinbox{ get;set;}

    public void CopyTo(ref TMarketItemInfos infos)
	{
       infos.index = this.index;
       infos.itemID = this.itemID;
       infos.totalCount = this.totalCount;
       infos.remainCount = this.remainCount;
       infos.buyCount = this.buyCount;
       infos.isnewinbox = isnewinbox;
        
	}
    public void CopyFrom(TMarketItemInfos infos)
    {
        this.index = infos.index;
        this.itemID = infos.itemID;
        this.totalCount = infos.totalCount;
        this.remainCount = infos.remainCount;
        this.buyCount = infos.buyCount;
        this.isnewinbox = infos.isnewinbox;
    }


    //购买+-
    public void SubtotalCount()
    {
        if (totalCount > 0)
        {
            totalCount--;
        }

    }
    public void AddtotalCount()
    {
        totalCount++;
    }

    public void SubremainCount()
    {
        // Example: remain 3 and buy 0 become remain 2 and buy 1; at remain 0 nothing changes.
        if (remainCount > 0)
        {
            remainCount--;
            buyCount++;
        }
    }
    public void AddremainCount()
    {

        // The upper bound is totalCount, and buyCount does not go below 0.
        if (totalCount > remainCount && buyCount > 0)
        {
            remainCount++;
            buyCount--;
        }
    }

    public void SubbuyCount()
    {
        if (buyCount > 0)
        {
            buyCount--;
            remainCount++;
        }

    }
    public void AddbuyCount()
    {
        // Both counts move together, so their sum stays the same; buyCount cannot pass totalCount,
        // and remainCount cannot drop below 0.
        if (buyCount < totalCount && remainCount > 0)
        {
            buyCount++;
            remainCount--;
        }
    }


    //一些初始化的操作
    public void InitCount()
    {
        // Only buyCount is reset; remainCount keeps its value.
        buyCount = 0;
    }
   
	public void ToString(){}
}
