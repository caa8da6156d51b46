/*
 * Holds one row of the shop table: an Id and an Index, three string item fields with three integer
 * probabilities, and an integer UpdataTag. ParseDataRow fills all nine from a tab-separated line
 * for IDataRow. Private setters make it the only writer. Before parsing, the strings are null and
 * the integers 0.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 商店.
    /// </summary>
    public class DRShop : IDataRow
    {
        /// <summary>
        /// PrimaryKey.
        /// </summary>
        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// 商品序号.
        /// </summary>
        public int Index
        {
            get;
            private set;
        }

        /// <summary>
        /// 物品1.
        /// </summary>
        public string Item1
        {
            get;
            private set;
        }

        /// <summary>
        /// 物品2.
        /// </summary>
        public string Item2
        {
            get;
            private set;
        }

        /// <summary>
        /// 物品3.
        /// </summary>
        public string Item3
        {
            get;
            private set;
        }

        /// <summary>
        /// 物品出现概率1.
        /// </summary>
        public int ItemProbability1
        {
            get;
            private set;
        }

        /// <summary>
        /// 物品出现概率2.
        /// </summary>
        public int ItemProbability2
        {
            get;
            private set;
        }

        /// <summary>
        /// 物品出现概率3.
        /// </summary>
        public int ItemProbability3
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否随机区域.
        /// </summary>
        public int UpdataTag
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRShop>  dic = new Dictionary<int, DRShop>();
        }

        /// <summary>
        /// The columns are grouped by kind: items at entries 2 to 4, probabilities at 5 to 7, then
        /// UpdataTag at 8. ItemN and ItemProbabilityN therefore sit three columns apart. For
        /// example, Item3 is entry 4 and ItemProbability3 is entry 7. A line with under nine
        /// entries throws IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Index = XUtil.Get<int>(text[index++]);
            // The item columns are read through Get<string>, so they keep their text form. Only
            // the probability columns are converted to integers.
            Item1 = XUtil.Get<string>(text[index++]);
            Item2 = XUtil.Get<string>(text[index++]);
            Item3 = XUtil.Get<string>(text[index++]);
            ItemProbability1 = XUtil.Get<int>(text[index++]);
            ItemProbability2 = XUtil.Get<int>(text[index++]);
            ItemProbability3 = XUtil.Get<int>(text[index++]);
            UpdataTag = XUtil.Get<int>(text[index++]);			
        }
    }
}
