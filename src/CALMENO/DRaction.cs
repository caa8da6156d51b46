/*
 * Holds one row of the animation table: Id, Name, Type, a float Speed and two integer lists,
 * KeyFrame and Effects. ParseDataRow fills it from one tab-separated line for IDataRow. Private
 * setters keep parsing as the only writer. Before parsing, the lists and Name are null.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 动画.
    /// </summary>
    public class DRaction : IDataRow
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
        /// 详情.
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// 动画类型.
        /// </summary>
        public int Type
        {
            get;
            private set;
        }

        /// <summary>
        /// 播放速度.
        /// </summary>
        public float Speed
        {
            get;
            private set;
        }

        /// <summary>
        /// 关键帧.
        /// </summary>
        public List<int> KeyFrame
        {
            get;
            private set;
        }

        /// <summary>
        /// 特效ID.
        /// </summary>
        public List<int> Effects
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRaction>  dic = new Dictionary<int, DRaction>();
        }

        /// <summary>
        /// Reads six entries: Id 0, Name 1, Type 2, Speed 3, KeyFrame 4, Effects 5. Each list is
        /// taken from a single column by GetList&lt;int&gt;. A line with fewer than six entries
        /// throws IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Name = XUtil.Get<string>(text[index++]);
            Type = XUtil.Get<int>(text[index++]);
            Speed = XUtil.Get<float>(text[index++]);
            KeyFrame = XUtil.GetList<int>(text[index++]);
            Effects = XUtil.GetList<int>(text[index++]);			
        }
    }
}
