/*
 * Loads every data table and the default localization dictionary, then moves to
 * ProcedureCheckServerState once all of them have loaded. Each request adds a key set to false in
 * m_LoadedFlag, and the matching success handler sets that key to true. OnUpdate polls the flags
 * every frame and changes state only when none is false. Requests pass this procedure as user
 * data, and each handler ignores events carrying other user data, so loads started elsewhere do
 * not count. Failures are only logged, which leaves their flag false and the procedure waiting.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CALMENO;
using GameFramework.DataTable;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using GameFramework.Resource;
using UnityEngine;
using UnityGameFramework.Runtime;

public class ProcedureInit : ProcedureBase
{
	/// <summary>
	/// Keys take the form "DataTable.&lt;name&gt;" or "Dictionary.&lt;name&gt;", and a value turns
	/// true when its load succeeds.
	/// </summary>
	IDictionary<string, bool> m_LoadedFlag = new Dictionary<string, bool>();

	protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
	{
		base.OnEnter(procedureOwner);

		// The handlers are subscribed before any load starts, so no completion event can arrive
		// unheard.
		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.LoadDataTableSuccess, OnLoadDataTableSuccess);
		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.LoadDataTableFailure, OnLoadDataTableFailure);
		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.LoadDictionarySuccess, OnLoadDictionarySuccess);
		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.LoadDictionaryFailure, OnLoadDictionaryFailure);

		// The map is cleared before PreloadResources adds keys, because Dictionary.Add throws on a
		// key left over from an earlier entry.
		m_LoadedFlag.Clear();

		GameEntry.GetComponent<CardResourceComponent>().Load();
		PreloadResources();
		GameEntry.GetComponent<TaskHandleComponent>().Init();

	}

	protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
	{
		base.OnLeave(procedureOwner, isShutdown);

		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.LoadDataTableSuccess, OnLoadDataTableSuccess);
		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.LoadDataTableFailure, OnLoadDataTableFailure);
		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.LoadDictionarySuccess, OnLoadDictionarySuccess);
		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.LoadDictionaryFailure, OnLoadDictionaryFailure);
	}

	protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
	{
		base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

		// An empty map passes this loop, so with no loads registered the state changes on the
		// first update.
		foreach (bool value in m_LoadedFlag.Values)
		{
			if (!value)
			{
				return;
			}
		}

		ChangeState<ProcedureCheckServerState>(procedureOwner);

	}

	/// <summary>
	/// Scans the running assembly for types that implement an interface named IDataRow and whose
	/// name contains "DR". Every "DR" is removed to form the table name, so a type DRItem loads the
	/// table "Item".
	/// </summary>
	private void PreloadResources()
	{
		// Preload data tables
		Type[] array = Assembly.GetExecutingAssembly().GetTypes();
		for (int i = 0; i < array.Length; i++)
		{
			if (array [i].GetInterface ("IDataRow") != null &&
			    array [i].Name.Contains ("DR")) {
				string dataTableName = array [i].Name.Replace ("DR", string.Empty);

				LoadDataTable(dataTableName);
			}
		}

		// Preload dictionaries
		LoadDictionary("Default");
	}

	private void LoadDictionary(string dictionaryName)
	{
		// Add throws if the same dictionary is requested twice within one entry.
		m_LoadedFlag.Add(string.Format("Dictionary.{0}", dictionaryName), false);
		GameEntry.GetComponent<LocalizationComponent>().LoadDictionary(dictionaryName,this);
	}

	private void LoadDataTable(string dataTableName)
	{
		m_LoadedFlag.Add(string.Format("DataTable.{0}", dataTableName), false);
		GameEntry.GetComponent<DataTableComponent>().LoadDataTable(dataTableName, this);
	}


	private void OnLoadDataTableFailure(object sender, GameEventArgs e)
	{
		LoadDataTableFailureEventArgs ne = (LoadDataTableFailureEventArgs)e;

		// This is a reference check against the procedure passed as user data to LoadDataTable.
		if (ne.UserData != this)
		{
			return;
		}

		// Init cannot go on without the table, so the failure is shown.
		Debug.LogError(string.Format("Can not load data table '{0}' with error message '{1}'.", ne.DataTableName, ne.ErrorMessage));
	}
	private void OnLoadDataTableSuccess(object sender, GameEventArgs e)
	{
		LoadDataTableSuccessEventArgs ne = (LoadDataTableSuccessEventArgs)e;
		if (ne.UserData != this){
			return;
		}

		// The key is built exactly as LoadDataTable built it, so the names must match for the wait
		// in OnUpdate to end.
		m_LoadedFlag[string.Format("DataTable.{0}", ne.DataTableName)] = true;

	}
	private void OnLoadDictionarySuccess(object sender, GameEventArgs e)
	{
		LoadDictionarySuccessEventArgs ne = (LoadDictionarySuccessEventArgs)e;
		if (ne.UserData != this){
			return;
		}

		// The key is built the same way as in LoadDictionary, which clears that dictionary's wait
		// flag.
		m_LoadedFlag[string.Format("Dictionary.{0}", ne.DictionaryName)] = true;

	}
	private void OnLoadDictionaryFailure(object sender, GameEventArgs e)
	{
		LoadDictionaryFailureEventArgs ne = (LoadDictionaryFailureEventArgs)e;
		if (ne.UserData != this){
			return;
		}

		// Init cannot go on without the dictionary, so the failure is shown.
		Debug.LogError(string.Format("Can not load dictionary '{0}' with error message '{1}'.", ne.DictionaryName, ne.ErrorMessage));
		return;

	}
}
