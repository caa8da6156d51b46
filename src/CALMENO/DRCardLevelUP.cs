/*
 * Holds one row of a level table with two integer columns, Id and Exp. ParseDataRow fills them
 * from one tab-separated line as IDataRow requires. The setters are private, so parsing is the
 * only way to set them.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 卡牌升级.
    /// </summary>
    public class DRCardLevelUP : IDataRow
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
        /// 升级所需经验.
        /// </summary>
        public int Exp
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRCardLevelUP>  dic = new Dictionary<int, DRCardLevelUP>();
        }

        /// <summary>
        /// Entry 0 goes to Id and entry 1 to Exp. Further entries are ignored. A line with only one
        /// entry throws IndexOutOfRangeException when Exp is read.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Exp = XUtil.Get<int>(text[index++]);			
        }
    }
}
