/*
 * Holds one row of a level table with three integer columns: Id, Level and DmgR. ParseDataRow
 * fills them from a tab-separated line as IDataRow requires. The setters are private, so only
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
    /// 卡牌等级.
    /// </summary>
    public class DRcardlevel : IDataRow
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
        /// 卡牌等级.
        /// </summary>
        public int Level
        {
            get;
            private set;
        }

        /// <summary>
        /// 属性提升.
        /// </summary>
        public int DmgR
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRcardlevel>  dic = new Dictionary<int, DRcardlevel>();
        }

        /// <summary>
        /// Maps entry 0 to Id, 1 to Level and 2 to DmgR. Level is a column of its own, separate
        /// from Id. Lines with fewer than three entries throw IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Level = XUtil.Get<int>(text[index++]);
            DmgR = XUtil.Get<int>(text[index++]);			
        }
    }
}
