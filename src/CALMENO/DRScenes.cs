/*
 * Holds one row of the scene table: an integer Id and an integer SpaceType. ParseDataRow fills
 * both from a tab-separated line through IDataRow. Private setters keep parsing as the only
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
    /// 场景.
    /// </summary>
    public class DRScenes : IDataRow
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
        /// 场景类型.
        /// </summary>
        public int SpaceType
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRScenes>  dic = new Dictionary<int, DRScenes>();
        }

        /// <summary>
        /// Entry 0 goes to Id and entry 1 to SpaceType. Further entries are ignored. A line with
        /// one entry throws IndexOutOfRangeException on the second read.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            SpaceType = XUtil.Get<int>(text[index++]);			
        }
    }
}
