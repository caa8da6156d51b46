// Stand-in for GameFramework's data tables: IDataRow, IDataTable and UnityGameFramework's DataTableComponent (rows read from Assets/DataTables).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GameFramework.DataTable;
using UnityEngine;

namespace GameFramework.DataTable
{
    public interface IDataRow
    {
        int Id { get; }
        void ParseDataRow(string dataRowText);
    }

    public interface IDataTable<T> : IEnumerable<T> where T : IDataRow
    {
        T this[int id] { get; }
        T GetDataRow(int id);
        T GetDataRow(Predicate<T> condition);
        bool HasDataRow(Predicate<T> condition);
        T[] GetAllDataRows();
    }

    internal sealed class DataTable<T> : IDataTable<T> where T : class, IDataRow, new()
    {
        private readonly Dictionary<int, T> m_DataRows = new Dictionary<int, T>();

        public DataTable(string text)
        {
            foreach (string line in text.Split('\n'))
            {
                string dataRowText = line.TrimEnd('\r');
                if (dataRowText.Trim().Length == 0 || dataRowText[0] == '#') continue;
                T dataRow = new T();
                dataRow.ParseDataRow(dataRowText);
                m_DataRows.Add(dataRow.Id, dataRow);
            }
        }

        public T this[int id] => GetDataRow(id);
        public IEnumerator<T> GetEnumerator() => m_DataRows.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public T GetDataRow(int id)
        {
            m_DataRows.TryGetValue(id, out T dataRow);
            return dataRow;
        }

        public T GetDataRow(Predicate<T> condition)
        {
            foreach (T dataRow in m_DataRows.Values)
            {
                if (condition(dataRow)) return dataRow;
            }
            return null;
        }

        public bool HasDataRow(Predicate<T> condition)
        {
            return GetDataRow(condition) != null;
        }

        public T[] GetAllDataRows()
        {
            return new List<T>(m_DataRows.Values).ToArray();
        }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class DataTableComponent : GameFrameworkComponent
    {
        private readonly Dictionary<Type, object> m_DataTables = new Dictionary<Type, object>();

        public IDataTable<T> GetDataTable<T>() where T : IDataRow
        {
            m_DataTables.TryGetValue(typeof(T), out object dataTable);
            return (IDataTable<T>)dataTable;
        }

        /// <summary>
        /// Reads the file at once from the project root and ignores dataTableText, where
        /// UnityGameFramework loads the asset through its resource system; a second load for the
        /// same row type replaces the table, and either outcome event is queued, not sent at once.
        /// </summary>
        public void LoadDataTable(string dataTableName, Type dataRowType, string dataTableText, string dataTableAssetName, object userData)
        {
            EventComponent eventComponent = GameEntry.GetComponent<EventComponent>();
            try
            {
                string text = File.ReadAllText(Path.Combine(EngineHost.ProjectRoot, dataTableAssetName));
                m_DataTables[dataRowType] = Activator.CreateInstance(typeof(DataTable<>).MakeGenericType(dataRowType), text);
            }
            catch (Exception exception)
            {
                Debug.LogWarning(string.Format("Load data table '{0}' failure: {1}", dataTableName, exception.Message));
                eventComponent.Fire(this, new LoadDataTableFailureEventArgs { DataTableName = dataTableName, ErrorMessage = exception.Message, UserData = userData });
                return;
            }
            eventComponent.Fire(this, new LoadDataTableSuccessEventArgs { DataTableName = dataTableName, UserData = userData });
        }
    }
}
