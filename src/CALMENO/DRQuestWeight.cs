/*
 * Holds one row of a table made of an integer Id and an integer list Weight. ParseDataRow fills
 * both from a tab-separated line as IDataRow requires. The setters are private, so parsing is the
 * only writer.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 任务系数.
    /// </summary>
    public class DRQuestWeight : IDataRow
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
        /// 对应任务ID的权重.
        /// </summary>
        public List<int> Weight
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRQuestWeight>  dic = new Dictionary<int, DRQuestWeight>();
        }

        /// <summary>
        /// Entry 0 goes to Id. The whole of entry 1 goes to GetList&lt;int&gt;, so every weight in
        /// the row shares that single column.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Weight = XUtil.GetList<int>(text[index++]);			
        }
    }
}
