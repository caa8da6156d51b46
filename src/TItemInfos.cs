/*
 * Builds an item record from a server dictionary; a missing key, or a value boxed as another type,
 * throws.
 */
using System;
using System.Collections.Generic;

public class TItemInfos
{
    public TItemInfos(Dictionary<string, object> infos)
    {
        serial = (UInt64)infos["serial"];
        itemCount = (UInt64)infos["itemCount"];
        itemID = (int)infos["itemID"];
    }
    public UInt64 serial { get; private set; }
    public int itemID { get; private set; }
    public UInt64 itemCount { get; private set; }

}
