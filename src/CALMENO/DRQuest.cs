/*
 * Holds one row of the quest table: seven integer columns and two integer lists, filled from a
 * tab-separated line by ParseDataRow for IDataRow. Because the setters are private, the row only
 * changes through parsing. Before parsing, the lists are null and the integers 0.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 任务表.
    /// </summary>
    public class DRQuest : IDataRow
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
        /// 任务类型.
        /// </summary>
        public int QuestType
        {
            get;
            private set;
        }

        /// <summary>
        /// 任务名.
        /// </summary>
        public int QuestName
        {
            get;
            private set;
        }

        /// <summary>
        /// 任务描述.
        /// </summary>
        public int QuestDesc
        {
            get;
            private set;
        }

        /// <summary>
        /// 提交页数.
        /// </summary>
        public int QuestCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 难度系数.
        /// </summary>
        public int QuestDifficulty
        {
            get;
            private set;
        }

        /// <summary>
        /// 任务物品.
        /// </summary>
        public List<int> QuestItems
        {
            get;
            private set;
        }

        /// <summary>
        /// 物品数量.
        /// </summary>
        public List<int> QuestItemCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 任务参数.
        /// </summary>
        public int QuestArgs
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRQuest>  dic = new Dictionary<int, DRQuest>();
        }

        /// <summary>
        /// Reads nine entries in order: Id 0, QuestType 1, QuestName 2, QuestDesc 3, QuestCount 4,
        /// QuestDifficulty 5, QuestItems 6, QuestItemCount 7, QuestArgs 8. Lines shorter than nine
        /// entries throw IndexOutOfRangeException at the first missing one.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            QuestType = XUtil.Get<int>(text[index++]);
            QuestName = XUtil.Get<int>(text[index++]);
            QuestDesc = XUtil.Get<int>(text[index++]);
            QuestCount = XUtil.Get<int>(text[index++]);
            QuestDifficulty = XUtil.Get<int>(text[index++]);
            // QuestItems and QuestItemCount are parsed from two separate columns. Nothing here
            // compares their lengths, so any pairing of an item with its count rests on the table
            // data.
            QuestItems = XUtil.GetList<int>(text[index++]);
            QuestItemCount = XUtil.GetList<int>(text[index++]);
            QuestArgs = XUtil.Get<int>(text[index++]);			
        }
    }
}
