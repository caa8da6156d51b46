/*
 * Holds one row of the effect table. It mixes strings, integers, floats, an integer list and three
 * Vector3 transforms, parsed from one tab-separated line by ParseDataRow for IDataRow. The
 * UnityEngine import supplies Vector3. Private setters keep parsing as the only writer.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;
using UnityEngine;

namespace CALMENO
{
    /// <summary>
    /// 特效.
    /// </summary>
    public class DReffect : IDataRow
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
        /// 动画名称.
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// 特效路径.
        /// </summary>
        public string AssetPath
        {
            get;
            private set;
        }

        /// <summary>
        /// 特效类型.
        /// </summary>
        public int Type
        {
            get;
            private set;
        }

        /// <summary>
        /// 子节点.
        /// </summary>
        public string Skeleton
        {
            get;
            private set;
        }

        /// <summary>
        /// 偏移.
        /// </summary>
        public Vector3 Deviation
        {
            // Deviation, Rotation and Scale are Vector3 values, so each reads as zero until
            // ParseDataRow runs.
            get;
            private set;
        }

        /// <summary>
        /// 旋转.
        /// </summary>
        public Vector3 Rotation
        {
            get;
            private set;
        }

        /// <summary>
        /// 缩放.
        /// </summary>
        public Vector3 Scale
        {
            get;
            private set;
        }

        /// <summary>
        /// 延时.
        /// </summary>
        public float Delay
        {
            get;
            private set;
        }

        /// <summary>
        /// 动作持续时间.
        /// </summary>
        public float Duration
        {
            get;
            private set;
        }

        /// <summary>
        /// 播放的声音id.
        /// </summary>
        public List<int> EffectSoundId
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DReffect>  dic = new Dictionary<int, DReffect>();
        }

        /// <summary>
        /// Reads eleven entries in order: Id 0, Name 1, AssetPath 2, Type 3, Skeleton 4, Deviation
        /// 5, Rotation 6, Scale 7, Delay 8, Duration 9, EffectSoundId 10. A line with fewer than
        /// eleven entries throws IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            Name = XUtil.Get<string>(text[index++]);
            AssetPath = XUtil.Get<string>(text[index++]);
            Type = XUtil.Get<int>(text[index++]);
            Skeleton = XUtil.Get<string>(text[index++]);
            // Each of the three vectors comes from a single column through XUtil.String2Vector3.
            // The x, y and z of one vector therefore share one tab-separated entry, not three.
            Deviation = XUtil.String2Vector3(text[index++]);
            Rotation = XUtil.String2Vector3(text[index++]);
            Scale = XUtil.String2Vector3(text[index++]);
            Delay = XUtil.Get<float>(text[index++]);
            Duration = XUtil.Get<float>(text[index++]);
            EffectSoundId = XUtil.GetList<int>(text[index++]);			
        }
    }
}
