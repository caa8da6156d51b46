/*
 * Holds one row of a ranking table: an integer Id and two float columns, Ea and Eb. ParseDataRow
 * fills them from one tab-separated line as IDataRow requires. The setters are private, so only
 * parsing sets them.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 玩家排位.
    /// </summary>
    public class DRmatchfight : IDataRow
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
        /// 输的一方的积分奖励数.
        /// </summary>
        public float Ea
        {
            get;
            private set;
        }

        /// <summary>
        /// 赢的一方的积分奖励数.
        /// </summary>
        public float Eb
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRmatchfight>  dic = new Dictionary<int, DRmatchfight>();
        }

        /// <summary>
        /// Entry 0 goes to Id, entry 1 to Ea and entry 2 to Eb. Both Ea and Eb go through
        /// Get&lt;float&gt;, so fractional values are kept. A line with fewer than three entries
        /// throws IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Ea = XUtil.Get<float>(text[index++]);
            Eb = XUtil.Get<float>(text[index++]);			
        }
    }
}
