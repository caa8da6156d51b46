/*
 * Demo procedure that prepares a battle and loads a scene. On enter it builds an ObjectDataList,
 * calls CalculatedAttributes on it, hands it to BattleComponent and starts loading scene "00001".
 * When a matching LoadSceneSuccess event arrives, the battle starts. The subscription lasts only
 * from OnEnter to OnLeave.
 */
using System;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityEngine;
using UnityGameFramework.Runtime;

public class ProcedureDemo : ProcedureBase
{
	protected override void OnInit(IFsm<IProcedureManager> procedureOwner)
	{
		base.OnInit(procedureOwner);
	}

	protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
	{
		base.OnEnter(procedureOwner);
		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.LoadSceneSuccess, OnLoadSceneSuccess);
		ObjectDataList dataList = new ObjectDataList ();
		dataList.CalculatedAttributes ();
		GameEntry.GetComponent<BattleComponent> ().SetBattleObject (dataList);
		GameEntry.GetComponent<SceneComponent>().LoadScene("00001", "Assets/Assetslibrary/Scenes/Scenes/00001.unity");
	}
	private void OnLoadSceneSuccess(object sender, GameEventArgs e)
	{
		LoadSceneSuccessEventArgs ne = e as LoadSceneSuccessEventArgs;
		// This compares against the first argument passed to LoadScene above; any other scene name
		// leaves the battle unstarted.
		if (ne.SceneAssetName == "00001") {
			GameEntry.GetComponent<BattleComponent> ().StartBattle ();

		}
	}
	protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
	{
		base.OnLeave(procedureOwner, isShutdown);
		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.LoadSceneSuccess, OnLoadSceneSuccess);
	}
}
