/*
 * Holds one row of a fight reward table: an integer Id, an integer IfWin and an integer list
 * award. ParseDataRow fills them from one tab-separated line as IDataRow requires. The setters are
 * private, so parsing is the only writer.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 战斗获得宝箱.
    /// </summary>
    public class DRfightaward : IDataRow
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
        /// 是否胜利.
        /// </summary>
        public int IfWin
        {
            get;
            private set;
        }

        /// <summary>
        /// 奖励.
        /// </summary>
        public List<int> award
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRfightaward>  dic = new Dictionary<int, DRfightaward>();
        }

        /// <summary>
        /// Entry 0 goes to Id and entry 1 to IfWin. Entry 2 is turned into the whole award list by
        /// GetList&lt;int&gt;. ParseDataRow does not check which values IfWin holds. A line with
        /// fewer than three entries throws IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            IfWin = XUtil.Get<int>(text[index++]);
            award = XUtil.GetList<int>(text[index++]);			
        }
    }
}
