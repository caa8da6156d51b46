/*
 * Holds one row of the magic table, the widest row here at twenty-five columns. They mix integers,
 * strings, integer and float lists, and floats, all filled from one tab-separated line by
 * ParseDataRow for IDataRow. Every setter is private, so parsing is the only writer. Before it
 * runs, each list and string is null and each number 0.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 魔法.
    /// </summary>
    public class DRmagic : IDataRow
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
        /// 魔法名.
        /// </summary>
        public int Name
        {
            get;
            private set;
        }

        /// <summary>
        /// 魔法类型.
        /// </summary>
        public int Type
        {
            get;
            private set;
        }

        /// <summary>
        /// 魔法图标.
        /// </summary>
        public string icon
        {
            get;
            private set;
        }

        /// <summary>
        /// 魔法强度.
        /// </summary>
        public int Intensity
        {
            get;
            private set;
        }

        /// <summary>
        /// 魔法阵.
        /// </summary>
        public int MPCost
        {
            get;
            private set;
        }

        /// <summary>
        /// 粉尘数量.
        /// </summary>
        public int Dust
        {
            get;
            private set;
        }

        /// <summary>
        /// 魔法模型.
        /// </summary>
        public int Model
        {
            get;
            private set;
        }

        /// <summary>
        /// 魔法描述.
        /// </summary>
        public int SkillDetail
        {
            get;
            private set;
        }

        /// <summary>
        /// 技能类型.
        /// </summary>
        public int SkillType
        {
            get;
            private set;
        }

        /// <summary>
        /// 技能最大等级.
        /// </summary>
        public int MaxLevel
        {
            get;
            private set;
        }

        /// <summary>
        /// 技能伤害.
        /// </summary>
        public List<int> Attack
        {
            get;
            private set;
        }

        /// <summary>
        /// 自损.
        /// </summary>
        public int Bruise
        {
            get;
            private set;
        }

        /// <summary>
        /// 自有BuffID.
        /// </summary>
        public int SelfBuffID
        {
            get;
            private set;
        }

        /// <summary>
        /// BuffID.
        /// </summary>
        public int BuffID
        {
            get;
            private set;
        }

        /// <summary>
        /// 脚本.
        /// </summary>
        public string Script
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

        /// <summary>
        /// 触发概率.
        /// </summary>
        public int Hitratio
        {
            get;
            private set;
        }

        /// <summary>
        /// 选中范围半径（XZ平面）.
        /// </summary>
        public float DamageRange
        {
            get;
            private set;
        }

        /// <summary>
        /// 飞行速度.
        /// </summary>
        public float FlySpeed
        {
            get;
            private set;
        }

        /// <summary>
        /// 伤害距离.
        /// </summary>
        public float DamageDistance
        {
            get;
            private set;
        }

        private void AvoidJIT()
        {
            Dictionary<int, DRmagic>  dic = new Dictionary<int, DRmagic>();
        }

        /// <summary>
        /// Reads twenty-five entries strictly left to right. The table's columns must match the
        /// statement order below one for one, or every later property is filled from the wrong
        /// column. A line shorter than twenty-five entries throws IndexOutOfRangeException at the
        /// first missing one. Entries beyond the twenty-fifth are ignored.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] text=XUtil.Split(dataRowText, '\t');
            int index = 0;
			
            // Entries 0 to 10 are scalar fields: Id, Name, Type, icon (the only string among them,
            // at entry 3), Intensity, MPCost, Dust, Model, SkillDetail, SkillType and MaxLevel.
            Id = XUtil.Get<int>(text[index++]);
            Name = XUtil.Get<int>(text[index++]);
            Type = XUtil.Get<int>(text[index++]);
            icon = XUtil.Get<string>(text[index++]);
            Intensity = XUtil.Get<int>(text[index++]);
            MPCost = XUtil.Get<int>(text[index++]);
            Dust = XUtil.Get<int>(text[index++]);
            Model = XUtil.Get<int>(text[index++]);
            SkillDetail = XUtil.Get<int>(text[index++]);
            SkillType = XUtil.Get<int>(text[index++]);
            MaxLevel = XUtil.Get<int>(text[index++]);
            // Attack, at entry 11, is a list of ints taken from one column. It is followed by the
            // integer Bruise, SelfBuffID and BuffID at entries 12 to 14.
            Attack = XUtil.GetList<int>(text[index++]);
            Bruise = XUtil.Get<int>(text[index++]);
            SelfBuffID = XUtil.Get<int>(text[index++]);
            BuffID = XUtil.Get<int>(text[index++]);
            // Script is entry 15 and stays as text. para1 to para5 then take entries 16 to 20,
            // each a float list from a single column.
            Script = XUtil.Get<string>(text[index++]);
            para1 = XUtil.GetList<float>(text[index++]);
            para2 = XUtil.GetList<float>(text[index++]);
            para3 = XUtil.GetList<float>(text[index++]);
            para4 = XUtil.GetList<float>(text[index++]);
            para5 = XUtil.GetList<float>(text[index++]);
            // The last four entries are Hitratio as an int at 21, then DamageRange, FlySpeed and
            // DamageDistance as floats at 22, 23 and 24.
            Hitratio = XUtil.Get<int>(text[index++]);
            DamageRange = XUtil.Get<float>(text[index++]);
            FlySpeed = XUtil.Get<float>(text[index++]);
            DamageDistance = XUtil.Get<float>(text[index++]);			
        }
    }
}
