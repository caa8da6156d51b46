/*
 * Holds one row of a table that lists three reward slots. Each slot has a string reward field, an
 * integer count and an integer value. ParseDataRow, the IDataRow entry point, fills all ten
 * properties from one tab-separated line. Private setters make it the only writer. Before parsing,
 * the strings are null and the integers 0.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 奖励池.
    /// </summary>
    public class DRBonusPool : IDataRow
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
        /// 奖励ID-1.
        /// </summary>
        public string Rewards1
        {
            get;
            private set;
        }

        /// <summary>
        /// 奖励ID-2.
        /// </summary>
        public string Rewards2
        {
            get;
            private set;
        }

        /// <summary>
        /// 奖励ID-3.
        /// </summary>
        public string Rewards3
        {
            get;
            private set;
        }

        /// <summary>
        /// 数量-1.
        /// </summary>
        public int RewardsCount1
        {
            get;
            private set;
        }

        /// <summary>
        /// 数量-2.
        /// </summary>
        public int RewardsCount2
        {
            get;
            private set;
        }

        /// <summary>
        /// 数量-3.
        /// </summary>
        public int RewardsCount3
        {
            get;
            private set;
        }

        /// <summary>
        /// 预期掉落数量-1.
        /// </summary>
        public int RewardsValues1
        {
            get;
            private set;
        }

        /// <summary>
        /// 预期掉落数量-2.
        /// </summary>
        public int RewardsValues2
        {
            get;
            private set;
        }

        /// <summary>
        /// 预期掉落数量-3.
        /// </summary>
        public int RewardsValues3
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRBonusPool>  dic = new Dictionary<int, DRBonusPool>();
        }

        /// <summary>
        /// The columns are grouped by kind rather than by slot: three reward strings, then three
        /// counts, then three values. Fields of the same slot therefore sit three columns apart.
        /// For slot 2, Rewards2 is entry 2, RewardsCount2 is entry 5 and RewardsValues2 is entry 8.
        /// The line needs at least ten entries, or text[index++] throws IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            Id = XUtil.Get<int>(text[index++]);
            // The reward columns go through Get<string>, so they keep their text form. Only the
            // count and value columns go through Get<int>.
            Rewards1 = XUtil.Get<string>(text[index++]);
            Rewards2 = XUtil.Get<string>(text[index++]);
            Rewards3 = XUtil.Get<string>(text[index++]);
            RewardsCount1 = XUtil.Get<int>(text[index++]);
            RewardsCount2 = XUtil.Get<int>(text[index++]);
            RewardsCount3 = XUtil.Get<int>(text[index++]);
            RewardsValues1 = XUtil.Get<int>(text[index++]);
            RewardsValues2 = XUtil.Get<int>(text[index++]);
            RewardsValues3 = XUtil.Get<int>(text[index++]);			
        }
    }
}
