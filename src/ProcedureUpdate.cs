/*
 * Runs the resource update flow for updatable resource mode. OnEnter sets the update prefix,
 * subscribes to version-list and resource events, swaps the "loading" object for the LodingCanvas
 * loading UI, and starts GetNewVersion. That coroutine reads the server's version file and calls
 * CheckVersionList. An Actived result checks resources at once. An Updated result downloads a new
 * version list, and its success event then runs CheckResources. OnResourceCheckComplete either
 * updates the reported files, counting each success into the progress display, or goes straight to
 * ProcedureInit. ProcedureInit also follows the all-complete event. A failed version fetch or
 * version-list update shows a maintenance tip, and nothing moves on.
 */
using UnityEngine;
using GameFramework.Procedure;
using GameFramework.Event;
using UnityGameFramework.Runtime;
using GameFramework.Resource;

public class ProcedureUpdate : ProcedureBase
{
	/// <summary>
	/// This is the LoadingUI found on LodingCanvas in OnEnter; the progress handlers skip updating
	/// it while it is null.
	/// </summary>
	private LoadingUI loading;
	/// <summary>
	/// Counts successful file downloads and is reset to 0 when a resource check reports work.
	/// </summary>
	private int updateCount;
	/// <summary>
	/// Holds the total number of files to update, taken from ResourceCheckComplete, and serves as
	/// the divisor for the progress bar.
	/// </summary>
	private int updateMaxCount;
	/// <summary>
	/// The object named "loading" is hidden during the update and shown again in OnLeave.
	/// </summary>
	private GameObject loadingScreen;
	protected override void OnEnter(GameFramework.Fsm.IFsm<IProcedureManager> procedureOwner)
	{
		base.OnEnter(procedureOwner);

		// The prefix is set before any version-list or resource download is started by this
		// procedure.
		GameEntry.GetComponent<ResourceComponent>().UpdatePrefixUri = "http://203.0.113.10:85/game/newres/";

		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.VersionListUpdateSuccess, OnVersionListUpdateSuccess);
		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.VersionListUpdateFailure, OnVersionListUpdateFailure);
		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.ResourceCheckComplete, OnResourceCheckComplete);
		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.ResourceUpdateAllComplete, OnResourceUpdateAllComplete);
		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.ResourceUpdateStart, OnResourceUpdateStart);
		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.ResourceUpdateSuccess, OnResourceUpdateSuccess);
		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.ResourceUpdateFailure, OnResourceUpdateFailure);
		GameEntry.GetComponent<EventComponent>().Subscribe(EventId.ResourceUpdateChanged, OnResourceUpdateChanged);

		// GameObject.Find only finds active objects, so "loading" must be active on entry; OnLeave
		// reactivates it for the next time.
		loadingScreen = GameObject.Find ("loading");
		loadingScreen.SetActive (false);
		GameObject g = GameObject.Find("Game Framework/UI/LodingCanvas");
		g.SetActive (true);
		loading = g.GetComponent<LoadingUI> ();

		loading.ProgressTxt.gameObject.SetActive(true);
		loading.Image.gameObject.SetActive (true);
		// Only Simplified Chinese and English have text here, matching the two languages
		// ProcedureLaunch allows outside its editor-language case.
		if (GameEntry.GetComponent<LocalizationComponent> ().Language == GameFramework.Localization.Language.ChineseSimplified) {
			loading.ProgressTxt.text = "检测版本中......";
		} 
		else if(GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.English){
			loading.ProgressTxt.text = "checking resources......";
		}
		// A procedure is not a MonoBehaviour and cannot start coroutines itself, so it runs the
		// coroutine on CoroutineComponent.
		GameEntry.GetComponent<CoroutineComponent> ().StartCoroutine (GetNewVersion ());
	}

	protected override void OnLeave(GameFramework.Fsm.IFsm<IProcedureManager> procedureOwner, bool isShutdown)
	{
		base.OnLeave(procedureOwner, isShutdown);

		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.VersionListUpdateSuccess, OnVersionListUpdateSuccess);
		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.VersionListUpdateFailure, OnVersionListUpdateFailure);
		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.ResourceCheckComplete, OnResourceCheckComplete);
		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.ResourceUpdateAllComplete, OnResourceUpdateAllComplete);
		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.ResourceUpdateStart, OnResourceUpdateStart);
		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.ResourceUpdateSuccess, OnResourceUpdateSuccess);
		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.ResourceUpdateFailure, OnResourceUpdateFailure);
		GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.ResourceUpdateChanged, OnResourceUpdateChanged);
	
		// This undoes the swap made in OnEnter: the "loading" object comes back and the loading
		// image is hidden.
		loadingScreen.SetActive(true);
		GameObject.Find("Game Framework/UI/LodingCanvas/Image").SetActive(false);
	}

	private void OnResourceUpdateChanged(object sender, GameEventArgs e)
	{
		ResourceUpdateChangedEventArgs ne = e as ResourceUpdateChangedEventArgs;
		//更新中 每次更新单个文件时会掉用
	}
	private void OnResourceUpdateAllComplete(object sender, GameEventArgs e)
	{
		ResourceUpdateAllCompleteEventArgs ne = e as ResourceUpdateAllCompleteEventArgs;
		// Runs once UpdateResources has finished every file; the FSM is looked up here because
		// handlers get no procedureOwner.
		Debug.LogError ("OnResourceUpdateAllComplete");
		//全部更新完毕，所有需要更新的数据全部更新完毕，触发此次事件
		ChangeState<ProcedureInit>(GameEntry.GetComponent<FsmComponent>().GetFsm<IProcedureManager>());
	}
	private void OnResourceUpdateStart(object sender, GameEventArgs e)
	{
		ResourceUpdateStartEventArgs ne = e as ResourceUpdateStartEventArgs;
		// Logs the source and target of each download as it starts.
		Debug.LogError("OnResourceUpdateStart:" + ne.DownloadUri + "," + ne.DownloadPath);
	}
	/// <summary>
	/// Counts each downloaded file and refreshes the text and bar. For example, 3 of 12 files done
	/// shows (3/12) and sets the bar value to 0.25.
	/// </summary>
	private void OnResourceUpdateSuccess(object sender, GameEventArgs e)
	{
		ResourceUpdateSuccessEventArgs ne = e as ResourceUpdateSuccessEventArgs;
		if (loading != null) {
			updateCount++;
			if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.ChineseSimplified)
			{
				loading.ProgressTxt.text = string.Format("资源更新中({0}/{1})", updateCount, updateMaxCount);
			}
			else if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.English)
			{
				loading.ProgressTxt.text = string.Format("resources updating({0}/{1})", updateCount, updateMaxCount);
			}
			loading.ProgressImage.value = (updateCount * 1.0f) / updateMaxCount;
		}
	}
	private void OnResourceUpdateFailure(object sender, GameEventArgs e)
	{
		ResourceUpdateFailureEventArgs ne = e as ResourceUpdateFailureEventArgs;
		//更新失败
	}
	/// <summary>
	/// If UpdateCount is 12, the total becomes 12, the count and bar reset to 0, and
	/// UpdateResources starts. If UpdateCount is 0, the procedure skips straight to ProcedureInit.
	/// </summary>
	private void OnResourceCheckComplete(object sender, GameEventArgs e)
	{

		ResourceCheckCompleteEventArgs ne = e as ResourceCheckCompleteEventArgs;

		//判断资源信息列表资源是否需要更新，需要更新就执行更新，更细完毕后跳转到下一环节
		if (ne.UpdateCount > 0)
		{
			updateMaxCount = ne.UpdateCount;
			updateCount = 0;
			if (loading != null)
			{
				if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.ChineseSimplified)
				{
					loading.ProgressTxt.text = string.Format("资源更新中({0}/{1})", updateCount, updateMaxCount);
				}
				else if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.English)
				{
					loading.ProgressTxt.text = string.Format("resources updating({0}/{1})", updateCount, updateMaxCount);
				}
                    loading.ProgressImage.value = 0;
			}
			GameEntry.GetComponent<ResourceComponent>().UpdateResources();
		}
		else
			ChangeState<ProcedureInit>(GameEntry.GetComponent<FsmComponent>().GetFsm<IProcedureManager>());
	}

	private void OnVersionListUpdateSuccess(object sender, GameEventArgs e)
	{
		// This is the second route to CheckResources, taken after the UpdateVersionList call in
		// GetNewVersion succeeds.
		VersionListUpdateSuccessEventArgs ne = e as VersionListUpdateSuccessEventArgs;
		//成功更新
		//检测资源 检测资源信息列表以及其中内容文件
		GameEntry.GetComponent<ResourceComponent>().CheckResources();
	}
	private void OnVersionListUpdateFailure(object sender, GameEventArgs e)
	{
		VersionListUpdateFailureEventArgs ne = e as VersionListUpdateFailureEventArgs;
		//更新未成功
		ShowMaintenanceTip();
	}
	/// <summary>
	/// A failed update request shows the maintenance tip, as ProcedureCheckServerState does.
	/// </summary>
	private void ShowMaintenanceTip()
	{
		// Tip text exists only for the two supported languages; any other language shows nothing.
		if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.ChineseSimplified)
		{
			Tip.tip.showtip("服务器维护中", string.Empty, -1);
		}
		else if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.English)
		{
			Tip.tip.showtip("Server is under maintenance", string.Empty, -1);
		}
	}
	/// <summary>
	/// Fetches the version file and reads LatestInternalResourceVersion from the root
	/// ResourceVersionInfo element. It also reads Length, HashCode, ZipLength and ZipHashCode from
	/// the root's first child. It then lets CheckVersionList decide whether the local version list
	/// is still valid.
	/// </summary>
	private System.Collections.IEnumerator GetNewVersion()
	{
		WWW www = new WWW("http://203.0.113.10:85/game/newres/GameResourceVersion.txt");

		yield return www;

		// Any request error shows the maintenance tip and ends the coroutine.
		if (!string.IsNullOrEmpty(www.error))
		{
			//获取服务器数据失败
			www.Dispose();
			ShowMaintenanceTip();
			yield break;
		}
		else
		{
			string txt = www.text;
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
			// With no resolver, external entities and DTDs referenced by the downloaded XML are
			// not fetched.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(txt);
			www.Dispose();
			// The root element must be ResourceVersionInfo; if it has no child nodes, nothing
			// further happens and the procedure stays where it is.
			System.Xml.XmlNodeList nodeList = xmlDoc.SelectSingleNode("ResourceVersionInfo").ChildNodes;
			if (nodeList.Count > 0)
			{
				string InternalResourceVersion = (xmlDoc.SelectSingleNode("ResourceVersionInfo") as System.Xml.XmlElement).GetAttribute("LatestInternalResourceVersion");

				string Length = (nodeList[0] as System.Xml.XmlElement).GetAttribute("Length");
				string HashCode = (nodeList[0] as System.Xml.XmlElement).GetAttribute("HashCode");
				string ZipLength = (nodeList[0] as System.Xml.XmlElement).GetAttribute("ZipLength");
				string ZipHashCode = (nodeList[0] as System.Xml.XmlElement).GetAttribute("ZipHashCode");
				// All five attributes must hold integers, because GetAttribute returns an empty
				// string when one is absent and int.Parse throws on that.
				CheckVersionListResult result = GameEntry.GetComponent<ResourceComponent>().CheckVersionList(int.Parse(InternalResourceVersion));

				// Any other result makes no call here, so nothing moves on from this point.
				if (result == CheckVersionListResult.Actived) {
					GameEntry.GetComponent<ResourceComponent> ().CheckResources ();
				} else if (result == CheckVersionListResult.Updated) {
					GameEntry.GetComponent<ResourceComponent> ().UpdateVersionList (int.Parse (Length), int.Parse (HashCode), int.Parse (ZipLength), int.Parse (ZipHashCode));
				}
			}
		}
		yield return 0;


	}
}
