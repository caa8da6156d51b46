/*
 * Holds one row of the pet data table. ParseDataRow splits a tab-separated line and fills the
 * properties in a fixed column order, reading scalars through XUtil.Get and lists through
 * XUtil.GetList. GetProps reduces each of the eight element lists to its largest value, sorts
 * those values as PetProp entries, and Prop reports the name of the first one. ParseDataRow has to
 * run before GetProps or Prop, because the element lists are null until it does.
 */
using System.Collections.Generic;
using GameFramework.DataTable;
using GameFramework;
using System.Linq;
using UnityGameFramework.Runtime;
using UnityEngine;

namespace CALMENO
{ 
    /// <summary>
    /// DataTableExtension.LoadDataTable finds this class by name, so the table called pet maps to
    /// CALMENO.DRpet. Renaming the class or its namespace breaks that lookup.
    /// </summary>
    public class DRpet : IDataRow
    {
        public int Id
        {
            get;
            private set;
        }

        public int Petname
        {
            get;
            private set;
        }

        public int description
        {
            get;
            private set;
        }

        public int EffId
        {
            get;
            private set;
        }

        public int HP
        {
            get;
            private set;
        }

        public int CardLimit
        {
            get;
            private set;
        }

        /// <summary>
        /// Physics through Dark hold one list per element, and GetProps only uses the largest entry
        /// of each.
        /// </summary>
        public List<int> Physics
        {
            get;
            private set;
        }

        public List<int> Water
        {
            get;
            private set;
        }

        public List<int> Fire
        {
            get;
            private set;
        }

        public List<int> Soil
        {
            get;
            private set;
        }

        public List<int> Wind
        {
            get;
            private set;
        }

        public List<int> Thunder
        {
            get;
            private set;
        }

        public List<int> Light
        {
            get;
            private set;
        }

        public List<int> Dark
        {
            get;
            private set;
        }

        public List<int> CluthSkill
        {
            get;
            private set;
        }

        public List<int> PassiveSkill
        {
            get;
            private set;
        }

        public int PassiveSkillLimit
        {
            get;
            private set;
        }
        public int EvolutionCard
        {
            get;
            private set;
        }
        public int EvolutionEXP
        {
            get;
            private set;
        }
        public int EvolutionID
        {
            get;
            private set;
        }

        public int ModelId
        {
            get;
            private set;
        }

        public List<int> SkillList
        {
            get;
            private set;
        }

        /// <summary>
        /// Read as a float, the only non-integer column.
        /// </summary>
        public float PetVolume
        {
            get;
            private set;
        }

        public List<int> PetAttackId
        {
            get;
            private set;
        }

        public List<int> PetRunId
        {
            get;
            private set;
        }

        public List<int> PetHitId
        {
            get;
            private set;
        }

        public List<int> PetMagicId
        {
            get;
            private set;
        }

        public List<int> PetBornId
        {
            get;
            private set;
        }

        public List<int> PetDeathId
        {
            get;
            private set;
        }

        public List<int> PetFondleId
        {
            get;
            private set;
        }

        public List<int> PetFaintId
        {
            get;
            private set;
        }
        /// <summary>
        /// Creates a Dictionary&lt;int, DRpet&gt; and discards it; the method has no other effect.
        /// </summary>
        private void AvoidJIT()
        {
            new Dictionary<int, DRpet>();
        }
        
        /// <summary>
        /// 解析数据行。
        /// </summary>
        /// <param name="dataRowText">要解析的数据行字符串。</param>
        public void ParseDataRow(string dataRowText)
        {
            // Columns are consumed strictly left to right through index, so the property order
            // here must match the table: Id is column 0, PetVolume is column 22 and PetFaintId is
            // column 30. A line with fewer than 31 fields throws IndexOutOfRangeException at the
            // first missing one, and extra fields are ignored.
            string[] text = XUtil.Split(dataRowText, '\t');
            int index = 0;
            Id = XUtil.Get<int>(text[index++]);
            Petname = XUtil.Get<int>(text[index++]);
            description = XUtil.Get<int>(text[index++]);
            EffId = XUtil.Get<int>(text[index++]);
            HP = XUtil.Get<int>(text[index++]);
            CardLimit = XUtil.Get<int>(text[index++]);
            // The element columns come in the order Physics, Water, Fire, Soil, Wind, Thunder,
            // Light, Dark, which differs from the order GetProps builds its list in.
            Physics = XUtil.GetList<int>(text[index++]);
            Water = XUtil.GetList<int>(text[index++]);
            Fire = XUtil.GetList<int>(text[index++]);
            Soil = XUtil.GetList<int>(text[index++]);
            Wind = XUtil.GetList<int>(text[index++]);
            Thunder = XUtil.GetList<int>(text[index++]);
            Light = XUtil.GetList<int>(text[index++]);
            Dark = XUtil.GetList<int>(text[index++]);
            CluthSkill = XUtil.GetList<int>(text[index++]);
            PassiveSkill = XUtil.GetList<int>(text[index++]);
            PassiveSkillLimit = XUtil.Get<int>(text[index++]);
            EvolutionCard = XUtil.Get<int>(text[index++]);
            EvolutionEXP = XUtil.Get<int>(text[index++]);
            EvolutionID = XUtil.Get<int>(text[index++]);
            ModelId =  XUtil.Get<int>(text[index++]);
            SkillList = XUtil.GetList<int>(text[index++]);
            PetVolume = XUtil.Get<float>(text[index++]);
            PetAttackId = XUtil.GetList<int>(text[index++]);
            PetRunId = XUtil.GetList<int>(text[index++]);
            PetHitId = XUtil.GetList<int>(text[index++]);
            PetMagicId = XUtil.GetList<int>(text[index++]);
            PetBornId = XUtil.GetList<int>(text[index++]);
            PetDeathId = XUtil.GetList<int>(text[index++]);
            PetFondleId = XUtil.GetList<int>(text[index++]);
            PetFaintId = XUtil.GetList<int>(text[index++]);
        }

        public string Prop
        {
            get
            { 
                // Builds and sorts the full array on every read and returns only the first name.
                return GetProps()[0].Name;
            }
        }

        public PetProp[] GetProps()
        {
            List<PetProp> arrays = new List<PetProp>();
            // Enumerable.Max throws InvalidOperationException on an empty list, so every element
            // column needs at least one value. For example, Physics [3,5] and Fire [7] give the
            // entries Physics 5 and Fire 7.
            arrays.Add(new PetProp("Physics", Physics.Max()));
            arrays.Add(new PetProp("Fire", Fire.Max()));
            arrays.Add(new PetProp("Water", Water.Max()));
            arrays.Add(new PetProp("Wind", Wind.Max()));
            arrays.Add(new PetProp("Thunder", Thunder.Max()));
            arrays.Add(new PetProp("Soil", Soil.Max()));
            arrays.Add(new PetProp("Light", Light.Max()));
            arrays.Add(new PetProp("Dark", Dark.Max()));
            // List.Sort uses PetProp's default comparison, so that ordering decides which element
            // Prop reports.
            arrays.Sort();
            PetProp[] rst = new PetProp[arrays.Count];
            arrays.CopyTo(rst);
            return rst;

        }
    }
}
