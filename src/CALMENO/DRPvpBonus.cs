/*
 * Holds one row of a table with four integer columns: Id, Soure, Box and BoxId. ParseDataRow fills
 * them from one tab-separated line through the IDataRow contract. Private setters keep parsing as
 * the only writer.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 战斗宝箱.
    /// </summary>
    public class DRPvpBonus : IDataRow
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
        /// 资源类型.
        /// </summary>
        public int Soure
        {
            get;
            private set;
        }

        /// <summary>
        /// 奖励宝箱.
        /// </summary>
        public int Box
        {
            get;
            private set;
        }

        /// <summary>
        /// 宝箱ID.
        /// </summary>
        public int BoxId
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRPvpBonus>  dic = new Dictionary<int, DRPvpBonus>();
        }

        /// <summary>
        /// Maps entry 0 to Id, 1 to Soure, 2 to Box and 3 to BoxId. The order of these statements
        /// must match the table's column order. A line with fewer than four entries throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Soure = XUtil.Get<int>(text[index++]);
            Box = XUtil.Get<int>(text[index++]);
            BoxId = XUtil.Get<int>(text[index++]);			
        }
    }
}
