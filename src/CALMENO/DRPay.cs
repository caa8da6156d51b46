/*
 * Holds one row of the pay table: an Id, two integer item ids and a float price held in dolar.
 * ParseDataRow fills it from one tab-separated line as IDataRow requires. The setters are private,
 * so nothing else changes the values.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 充值.
    /// </summary>
    public class DRPay : IDataRow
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
        /// 商品包ID.
        /// </summary>
        public int ItemID1
        {
            get;
            private set;
        }

        /// <summary>
        /// 商品包ID2.
        /// </summary>
        public int ItemID2
        {
            get;
            private set;
        }

        /// <summary>
        /// 价格.
        /// </summary>
        public float dolar
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRPay>  dic = new Dictionary<int, DRPay>();
        }

        /// <summary>
        /// Entries 0 to 3 go to Id, ItemID1, ItemID2 and dolar. Only dolar goes through
        /// Get&lt;float&gt;, so a fractional value is kept only in that column. A line with under
        /// four entries throws IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            ItemID1 = XUtil.Get<int>(text[index++]);
            ItemID2 = XUtil.Get<int>(text[index++]);
            dolar = XUtil.Get<float>(text[index++]);			
        }
    }
}
