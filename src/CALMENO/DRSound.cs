/*
 * Holds one row of the sound table: integer, float and string columns describing playback, parsed
 * from one tab-separated line. ParseDataRow, required by IDataRow, is the only writer because
 * every setter is private. Before parsing, the strings are null and the numbers 0.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 声效表.
    /// </summary>
    public class DRSound : IDataRow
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
        /// 延时播放.
        /// </summary>
        public int Delay
        {
            get;
            private set;
        }

        /// <summary>
        /// 播放模式.
        /// </summary>
        public int Loop
        {
            get;
            private set;
        }

        /// <summary>
        /// 间隔时间.
        /// </summary>
        public float Interval
        {
            get;
            private set;
        }

        /// <summary>
        /// 播放概率.
        /// </summary>
        public int Probability
        {
            get;
            private set;
        }

        /// <summary>
        /// 音频资源路径.
        /// </summary>
        public string ResourcePath
        {
            get;
            private set;
        }

        /// <summary>
        /// 音量.
        /// </summary>
        public int Volume
        {
            get;
            private set;
        }

        /// <summary>
        /// 备注.
        /// </summary>
        public string Remark
        {
            get;
            private set;
        }

        /// <summary>
        /// 播放位置.
        /// </summary>
        public string Condition
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRSound>  dic = new Dictionary<int, DRSound>();
        }

        /// <summary>
        /// Reads nine entries in order: Id 0, Delay 1, Loop 2, Interval 3, Probability 4,
        /// ResourcePath 5, Volume 6, Remark 7, Condition 8. Any entry past the ninth is ignored.
        /// Fewer than nine entries makes text[index++] throw IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Delay = XUtil.Get<int>(text[index++]);
            Loop = XUtil.Get<int>(text[index++]);
            // Interval is the only float column in this row. Delay and Volume go through Get<int>,
            // so a fractional value there is not kept as a float.
            Interval = XUtil.Get<float>(text[index++]);
            Probability = XUtil.Get<int>(text[index++]);
            ResourcePath = XUtil.Get<string>(text[index++]);
            Volume = XUtil.Get<int>(text[index++]);
            Remark = XUtil.Get<string>(text[index++]);
            Condition = XUtil.Get<string>(text[index++]);			
        }
    }
}
