/*
 * Holds one row of a name table: an integer Id and a string Name. ParseDataRow fills both from one
 * tab-separated line as IDataRow requires. The setters are private, so parsing is the only writer.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 随机名字.
    /// </summary>
    public class DRname : IDataRow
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
        /// 名字.
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRname>  dic = new Dictionary<int, DRname>();
        }

        /// <summary>
        /// Entry 0 goes to Id and entry 1 to Name. Further entries are skipped. A line without a
        /// second entry throws IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Name = XUtil.Get<string>(text[index++]);			
        }
    }
}
