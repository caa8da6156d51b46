using System;
using System.Text;
using GameFramework;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace CALMENO
{
    /// <summary>
    /// 数据表组件扩展。
    /// </summary>
    public static class DataTableExtension
    {
        /// <summary>
        /// Row types are found by name: table "pet" resolves to type CALMENO.DRpet, so a row class must
        /// live in namespace CALMENO and carry the DR prefix.
        /// </summary>
        private const string DataTableClassPrefixName = "CALMENO.DR";

        public static void LoadDataTable(this DataTableComponent dataTableComponent, string dataTableName, object userData = null)
        {
            if (string.IsNullOrEmpty(dataTableName))
            {
                return;
            }

            // Type.GetType without an assembly name only searches the calling assembly and
            // mscorlib; a name that does not resolve skips the load silently.
            Type dataRowType = Type.GetType(DataTableClassPrefixName + dataTableName);
            if (dataRowType == null)
            {
                return;
            }
            dataTableComponent.LoadDataTable(dataTableName, dataRowType, null, AssetUtility.GetDataTableAsset(dataTableName), userData);
        }

        /// <summary>
        /// 字符串格式化输出
        /// </summary>
        public static string ReplaceArgs(this string text, params object[] args)
        {
            StringBuilder sb = new StringBuilder(text);
            // From the last argument down, so "arg1" does not eat the start of "arg10".
            for(int i = args.Length - 1; i >= 0; --i)
            {
                sb.Replace("arg" + i, args[i].ToString());
            }
            return sb.ToString();
        }
    } 
}
