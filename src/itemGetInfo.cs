/*
 * Holds one reward entry read from a server dictionary: item type, ID and count. Each key must
 * exist and hold a boxed int, or the constructor throws.
 */
using System.Collections.Generic;

using KBEngine;
using UnityEngine;


    public class itemGetInfo
    {
        public itemGetInfo( Dictionary<string, object>infos)
        {
        ItemType = (int)infos["itemsType"];
        ItemID =   (int)infos["itemID"];
        ItemCount = (int)infos["itemCount"];
        
    }
        public int ItemType { get; private set; }
        public int ItemID { get; private set; }
        public int ItemCount { get; private set; }

        public void ToString()
        {
           

    
    }
        }
