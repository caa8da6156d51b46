/*
 * Holds one row of the buff table. Its sixteen columns mix strings, integers, and lists of
 * integers, strings and floats, all filled from one tab-separated line by ParseDataRow for
 * IDataRow. Every setter is private, so parsing is the only writer. Before it runs, each string
 * and list property is null and each integer 0.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// Buff.
    /// </summary>
    public class DRbuff : IDataRow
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
        /// buff名.
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// icon图片.
        /// </summary>
        public string icon
        {
            get;
            private set;
        }

        /// <summary>
        /// buff描述.
        /// </summary>
        public string Description
        {
            get;
            private set;
        }

        /// <summary>
        /// 显示的特效.
        /// </summary>
        public int Effect_Show
        {
            get;
            private set;
        }

        /// <summary>
        /// 持续特效.
        /// </summary>
        public List<int> Effect_continue
        {
            get;
            private set;
        }

        /// <summary>
        /// 脚本表.
        /// </summary>
        public List<string> scripts
        {
            get;
            private set;
        }

        /// <summary>
        /// 持续时间.
        /// </summary>
        public List<float> PersistTime
        {
            get;
            private set;
        }

        /// <summary>
        /// 类型.
        /// 1 顶替 不能与任何状态共存
        /// 2 削弱、抵消状态
        /// 3 只能存在一种
        /// 4 控制状态
        /// 5 抵消同类负面状态
        /// 6 状态互斥
        /// 7 属性加成 protectattri
        /// 8 属性减伤
        /// 9 属性关联
        /// </summary>
        public int Type
        {
            // The type codes listed above are not checked in ParseDataRow. Any integer in column 8
            // is stored unchanged.
            get;
            private set;
        }

        /// <summary>
        /// 标签.
        /// </summary>
        public int Tags
        {
            get;
            private set;
        }

        /// <summary>
        /// 表示状态.
        /// </summary>
        public List<int> States
        {
            get;
            private set;
        }

        /// <summary>
        /// 参数1.
        /// </summary>
        public List<float> para1
        {
            get;
            private set;
        }

        /// <summary>
        /// 参数2.
        /// </summary>
        public List<float> para2
        {
            get;
            private set;
        }

        /// <summary>
        /// 参数3.
        /// </summary>
        public List<float> para3
        {
            get;
            private set;
        }

        /// <summary>
        /// 参数4.
        /// </summary>
        public List<float> para4
        {
            get;
            private set;
        }

        /// <summary>
        /// 参数5.
        /// </summary>
        public List<float> para5
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRbuff>  dic = new Dictionary<int, DRbuff>();
        }

        /// <summary>
        /// Reads sixteen entries in order: Id 0, Name 1, icon 2, Description 3, Effect_Show 4,
        /// Effect_continue 5, scripts 6, PersistTime 7, Type 8, Tags 9, States 10, then para1 to
        /// para5 at entries 11 to 15. Every list property takes its whole list from a single
        /// column. A line with fewer than sixteen entries throws IndexOutOfRangeException at the
        /// first missing one.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Name = XUtil.Get<string>(text[index++]);
            icon = XUtil.Get<string>(text[index++]);
            Description = XUtil.Get<string>(text[index++]);
            Effect_Show = XUtil.Get<int>(text[index++]);
            Effect_continue = XUtil.GetList<int>(text[index++]);
            // scripts uses GetList<string>, so its items stay as text, while PersistTime and para1
            // to para5 are lists of floats.
            scripts = XUtil.GetList<string>(text[index++]);
            PersistTime = XUtil.GetList<float>(text[index++]);
            Type = XUtil.Get<int>(text[index++]);
            Tags = XUtil.Get<int>(text[index++]);
            States = XUtil.GetList<int>(text[index++]);
            // para1 to para5 are five separate float-list columns read in sequence. Column 11
            // feeds para1 and column 15 feeds para5.
            para1 = XUtil.GetList<float>(text[index++]);
            para2 = XUtil.GetList<float>(text[index++]);
            para3 = XUtil.GetList<float>(text[index++]);
            para4 = XUtil.GetList<float>(text[index++]);
            para5 = XUtil.GetList<float>(text[index++]);			
        }
    }
}
