/*
 * Holds one row of a five-column integer reward table. IDataRow's ParseDataRow fills it from one
 * line split on tab characters. The private setters leave ParseDataRow as the only writer, and an
 * unparsed row reports 0 for every field.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 宝箱4.
    /// </summary>
    public class DRB600004 : IDataRow
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// 奖励物品.
        /// </summary>
        public int ItemID
        {
            get;
            private set;
        }

        /// <summary>
        /// 数量.
        /// </summary>
        public int Count
        {
            get;
            private set;
        }

        /// <summary>
        /// 上限.
        /// </summary>
        public int MaxCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 权重.
        /// </summary>
        public int Weight
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRB600004>  dic = new Dictionary<int, DRB600004>();
        }

        /// <summary>
        /// Each text[index++] reads the current entry and then advances, so the five reads map
        /// entries 0 to 4 onto Id, ItemID, Count, MaxCount and Weight in that order. A line with
        /// fewer than five entries throws IndexOutOfRangeException. Entries after the fifth are
        /// never read.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            ItemID = XUtil.Get<int>(text[index++]);
            Count = XUtil.Get<int>(text[index++]);
            MaxCount = XUtil.Get<int>(text[index++]);
            Weight = XUtil.Get<int>(text[index++]);			
        }
    }
}
