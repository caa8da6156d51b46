/*
 * Holds one row of a model resource table: an integer Id and a string Path. ParseDataRow fills
 * both from one tab-separated line through IDataRow. Private setters keep parsing as the only
 * writer.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 模型资源索引.
    /// </summary>
    public class DRmodelres : IDataRow
    {
        /// <summary>
        /// 模型编号.
        /// </summary>
        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// 模型路径.
        /// </summary>
        public string Path
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRmodelres>  dic = new Dictionary<int, DRmodelres>();
        }

        /// <summary>
        /// Entry 0 goes to Id and entry 1 goes to Path as text. Later entries are ignored. A
        /// one-entry line throws IndexOutOfRangeException when Path is read.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Path = XUtil.Get<string>(text[index++]);			
        }
    }
}
