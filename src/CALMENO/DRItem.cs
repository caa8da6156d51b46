/*
 * Holds one row of the item table: twelve columns of ints, int lists and one string, parsed from a
 * tab-separated line. ParseDataRow, required by IDataRow, is the only writer, since every setter
 * is private. Before parsing, the integers read 0 and the two list properties and ItemRes are
 * null.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 物品.
    /// </summary>
    public class DRItem : IDataRow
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
        /// 物品名.
        /// </summary>
        public int Name
        {
            get;
            private set;
        }

        /// <summary>
        /// 物品类型.
        /// 1 棋块
        /// 2 棋子
        /// 3 宝箱
        /// 4 资源 金、钻石
        /// 5 能力宝石 黑、白
        /// 6 消耗品 卷轴、魔法书、药水
        /// 7 魔法召唤物
        /// </summary>
        public int ItemType
        {
            // The type codes listed above are not checked in ParseDataRow. Whatever integer sits
            // in column 2 is stored as is.
            get;
            private set;
        }

        /// <summary>
        /// 参数1.
        /// </summary>
        public List<int> Parameters
        {
            get;
            private set;
        }

        /// <summary>
        /// 质量等级.
        /// </summary>
        public int Quality
        {
            get;
            private set;
        }

        /// <summary>
        /// 可合成物品ID.
        /// </summary>
        public int BuyItemID
        {
            get;
            private set;
        }

        /// <summary>
        /// 可合成物品数量.
        /// </summary>
        public List<int> BuyItemCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 堆叠上限.
        /// </summary>
        public int StackCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 重量上限.
        /// </summary>
        public int Weight
        {
            get;
            private set;
        }

        /// <summary>
        /// 物品属性.
        /// </summary>
        public int Attribute
        {
            get;
            private set;
        }

        /// <summary>
        /// 物品资源路径.
        /// </summary>
        public string ItemRes
        {
            get;
            private set;
        }

        /// <summary>
        /// 物品描述.
        /// </summary>
        public int ItemDesc
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRItem>  dic = new Dictionary<int, DRItem>();
        }

        /// <summary>
        /// Reads twelve entries in order: Id 0, Name 1, ItemType 2, Parameters 3, Quality 4,
        /// BuyItemID 5, BuyItemCount 6, StackCount 7, Weight 8, Attribute 9, ItemRes 10, ItemDesc
        /// 11. A line with fewer than twelve entries throws IndexOutOfRangeException at the first
        /// missing one. Columns after entry 11 are ignored.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Name = XUtil.Get<int>(text[index++]);
            ItemType = XUtil.Get<int>(text[index++]);
            // Parameters and BuyItemCount each take a whole list from a single tab-separated
            // column through GetList<int>. Several numbers therefore share one column, unlike the
            // scalar fields.
            Parameters = XUtil.GetList<int>(text[index++]);
            Quality = XUtil.Get<int>(text[index++]);
            BuyItemID = XUtil.Get<int>(text[index++]);
            BuyItemCount = XUtil.GetList<int>(text[index++]);
            StackCount = XUtil.Get<int>(text[index++]);
            Weight = XUtil.Get<int>(text[index++]);
            Attribute = XUtil.Get<int>(text[index++]);
            ItemRes = XUtil.Get<string>(text[index++]);
            ItemDesc = XUtil.Get<int>(text[index++]);			
        }
    }
}
