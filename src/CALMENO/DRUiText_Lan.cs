/*
 * Holds one row of a localized text table: an integer Id and one string per language column.
 * ParseDataRow fills it from one tab-separated line as IDataRow requires. The setters are private,
 * so only parsing sets the texts.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 多语言文本.
    /// </summary>
    public class DRUiText_Lan : IDataRow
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
        /// 简体中文.
        /// </summary>
        public string ChineseSimplified
        {
            get;
            private set;
        }

        /// <summary>
        /// 英文.
        /// </summary>
        public string English
        {
            get;
            private set;
        }

        /// <summary>
        /// 日文.
        /// </summary>
        public string Japanese
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRUiText_Lan>  dic = new Dictionary<int, DRUiText_Lan>();
        }

        /// <summary>
        /// Entry 0 goes to Id, then entries 1, 2 and 3 go to ChineseSimplified, English and
        /// Japanese. Adding a language column means adding a read at the matching position. A line
        /// with under four entries throws IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            ChineseSimplified = XUtil.Get<string>(text[index++]);
            English = XUtil.Get<string>(text[index++]);
            Japanese = XUtil.Get<string>(text[index++]);			
        }
    }
}
