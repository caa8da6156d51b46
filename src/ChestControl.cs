/*
 * Controls the three reward chests: only the chest matching the player's current chest id is
 * active, and a sign entity is shown when the id has no table row. A click opens the chest if the
 * player's score meets its threshold. A server success reply raises one award display per reward
 * and waits for a controller click before clearing them and moving on. A failure reply, or Break,
 * resets the chests at once. Idle is false from a successful click until the chests reset.
 */
using CALMENO;
using KBEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;

public class ChestControl : MonoBehaviour
{
	Avatar player;
	KeysCanvas kc;
	/// <summary>
	/// Maps each bonus table row id to a chest index, computed as Box minus 1.
	/// </summary>
	readonly Dictionary<int, int> chestIds = new Dictionary<int, int>();
	/// <summary>
	/// The four arrays below are indexed per award type: 0 money, 1 meat, 2 card, 3 package.
	/// </summary>
	readonly Vector3[] endPostions = new Vector3[] { new Vector3(-0.6f, 1, 4.7f), new Vector3(-0.3f, 1.322f, 5f), new Vector3(0, 0.9f, 5.2f), new Vector3(-0.13f, 0.856f, 5.332f) };
	readonly Quaternion[] rotations = new Quaternion[]{ Quaternion.Euler(new Vector3(-90, 0, -222)),Quaternion.Euler(new Vector3(-20, -70, 9.0f-6.7f)), Quaternion.Euler(new Vector3(0,140, 0)),Quaternion.identity };
	/// <summary>
	/// These three vectors are passed unchanged as the sign entity's user data.
	/// </summary>
	readonly Vector3[] signTransform = new Vector3[] { new Vector3(-0.22f,-0.06f,4.89f),new Vector3(-4.31f,-222.18f,0.79f),new Vector3(0.71f,0.71f,0.71f)};
	Chest[] chests = new Chest[3];

	bool idle = true;

	public bool Idle
    {
        get
        {
			return idle;
        }
    }

    void Start()
    {
		player = KBEngineApp.app.player() as Avatar;
		kc = GetComponentInChildren<KeysCanvas>();
		kc.gameObject.SetActive(false);
		var chestTable = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRPvpBonus>();
		foreach (var item in chestTable)
		{
			chestIds[item.Id] = item.Box - 1;
		}
		for (int i = 0; i < chests.Length; i++)
		{
			// The first three children receive the Chest components, so their order must match the
			// Box numbers in the table.
			chests[i] = transform.GetChild(i).gameObject.AddComponent<Chest>();
		}
		// The chest layout has to be set before the server events are registered.
		handleNextChest();
		KBEngine.Event.registerOut("onGetScoreRewards", this, "Success");
		KBEngine.Event.registerOut("OnReceiveChestFail", this, "Fail");
	}
    private void OnDestroy()
    {
		KBEngine.Event.deregisterOut(this);
    }

    public void PointerEnterCallback()
	{
		var drBouns = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRPvpBonus>().GetDataRow(dr => dr.Id == player.CurrentChestId);
		var info = GameEntry.GetComponent<LocalizationComponent>().Get(201);
		// Fills localized text 201 with a line break, the chest's required score and the player's
		// current score.
		kc.DisplayInfo(info.ReplaceArgs("\n", drBouns.Soure, player.Score));
		ConfigControl.Instance.Close();
	}

	public void PointerExitCallback()
	{
		kc.Hide();
	}

	public void PointerClickCallback(Animator anim)
	{
		if (!chestIds.ContainsKey(player.CurrentChestId))
			return;
		int score = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRPvpBonus>()[player.CurrentChestId].Soure;
		// A score below the threshold leaves the chest closed and Idle true.
		if (player.Score >= score)
		{
			kc.Hide();
			anim.transform.GetChild(2).gameObject.SetActive(true);
			anim.Play("open");
			GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.rankchest_open);
			idle = false;
		}
	}
	public void Success(Dictionary<int, int> items)
    {
		foreach (var item in items.Keys)
		{
			if (item == 990001) //金币
			{
				GiftAndChest.Instance.Awards["Money"].Rise(items[item], transform.position, endPostions[0], rotations[0], item);
			}
			else if (item == 990002) //料理
			{
				GiftAndChest.Instance.Awards["Meat"].Rise(items[item], transform.position, endPostions[1], rotations[1], item);
			}
			else if (110000 <= item && item <= 110085) //卡片
			{
				int cardId = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRItem>().GetDataRow(item).Parameters[0];
				GameEntry.GetComponent<CardResourceComponent>().DrawCard(cardId, GiftAndChest.Instance.Awards["Card"].gameObject, ShaderType.G_Star_Actor);
				GiftAndChest.Instance.Awards["Card"].Rise(items[item], transform.position, endPostions[2], rotations[2], cardId);
			}
			else if (120000 <= item && item <= 120008) //卡包
			{
				GameEntry.GetComponent<CardResourceComponent>().DrawPackage(item, GiftAndChest.Instance.Awards["Package"].gameObject, ShaderType.G_Star_Actor);
				GiftAndChest.Instance.Awards["Package"].Rise(items[item], transform.position, endPostions[3], rotations[3], item);
			}
		}
		// Started by name so that Break can stop it with StopCoroutine("wait").
		StartCoroutine("wait");
	}

	public void Fail()
	{
		handleNextChest();
	}

	void handleNextChest()
    {
		idle = true;
		for (int i = 0; i < chests.Length; i++)
		{
			chests[i].Revert();
			// For example, a current id whose Box is 2 activates only child 1 and deactivates the
			// other two.
			chests[i].gameObject.SetActive((chestIds.ContainsKey(player.CurrentChestId) && chestIds[player.CurrentChestId] == i));
		}
		// An id with no table row leaves every chest inactive and shows the sign instead.
		if (!chestIds.ContainsKey(player.CurrentChestId))
		{
			var entityComponent = GameEntry.GetComponent<EntityComponent>();
			if (!entityComponent.HasEntityGroup("Board"))
			{
				entityComponent.AddEntityGroup("Board", 0f, 0, 0f, 0);
			}
			GameEntry.GetComponent<EntityComponent>().ShowEntity<Sign>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/Model/Sign/ChestSign.prefab", "Board",signTransform);
		}
	}
	IEnumerator wait()
	{
		while (true)
        {
			yield return null;
			// Awards stay on screen until the controller's click button is pressed.
			if (GvrController.ClickButtonDown)
				break;
        }
		GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.item_appear);
		GameEntry.GetComponent<EventComponent>().Fire(this, new AwardsDisappearEventArgs());
		foreach (var item in GiftAndChest.Instance.Awards.Values)
		{
			item.Stop(0.3f);
			// Awards leave one after another, 0.2 s apart.
			yield return new WaitForSeconds(0.2f);
		}
		handleNextChest();
	}
	/// <summary>
	/// Clears the awards immediately, with no wait for a click, no sound and no sign step, and then
	/// restores the chest layout.
	/// </summary>
	public void Break()
	{
		GameEntry.GetComponent<EventComponent>().Fire(this, new AwardsDisappearEventArgs());
		StopCoroutine("wait");
		foreach (var item in GiftAndChest.Instance.Awards.Values)
		{
			item.Stop(0.3f);
		}

		idle = true;
		for (int i = 0; i < chests.Length; i++)
		{
			chests[i].Revert();
			chests[i].gameObject.SetActive((chestIds.ContainsKey(player.CurrentChestId) && chestIds[player.CurrentChestId] == i));
		}
	}
}
