/*
 * Holds a table row that carries only an integer Id. ParseDataRow fills it from the first
 * tab-separated entry of one line, through the IDataRow contract.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 棋子概率.
    /// </summary>
    public class DRCheseWeight : IDataRow
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRCheseWeight>  dic = new Dictionary<int, DRCheseWeight>();
        }

        /// <summary>
        /// Only entry 0 is read. Every later column in the line is ignored.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);			
        }
    }
}
