/*
 * One entry of a pet list that shows a pet's attribute, name, portrait and level, and whether it
 * is in battle. Assigning PetInfo refreshes every displayed field. ConstructFromXML caches the
 * child widgets and the local player, and subscribes to server events. The entry then refreshes
 * itself when its pet or the battle lineup changes, until Dispose removes those subscriptions.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using CALMENO;
using UnityGameFramework.Runtime;
using GameFramework.DataTable;
using GameFramework.Localization;

/// <summary>
/// 战宠列表中的一个成员。
/// </summary>
public class PetItem : GButton
{
	TPetInfos petInfo;

	GLoader prop;
	GTextField petName;
	GLoader avatar;
	GTextField level;
	GLoader unique;
	Controller battle;

	Avatar player; //玩家自己的Avatar实体

	public TPetInfos PetInfo {
		set {
			petInfo = value;
			onSetPetInfo ();
		}
	}

	/// <summary>
	/// 设置战宠信息时的回调
	/// </summary>
	void onSetPetInfo()
	{
		prop.url = UIPackage.GetItemURL ("Config", "o" + petInfo.GetProp ());
		petName.text = petInfo.GetName ();
		avatar.url = UIPackage.GetItemURL ("Config", "o" + petInfo.petID);
		level.text = convertLevelNumber(petInfo.petLevel);

		unique.url = null;

		SwitchBattleState(0, 0);
	}

	#region override functions
	public override void ConstructFromXML (XML cxml)
	{
		base.ConstructFromXML (cxml);

		prop = this.GetChild ("prop").asCom.GetChild ("loader").asLoader;
		avatar = this.GetChild ("avatar").asLoader;
		petName = this.GetChild("name").asCom.GetChild("text").asTextField;
		level = this.GetChild ("level").asCom.GetChild ("text").asTextField;
		UITools.AdjustFormat (petName, 0.1f, "DFPHaiBaoW12-GB");
		UITools.AdjustFormat (level, 0.1f, "DFPHaiBaoW12-GB");
		prop.SetScale (0.52f, 0.52f);
		unique = this.GetChild ("unique").asLoader;

		battle = GetController ("battle");

		draggable = true;
		onDragStart.Add ((context)=>{
			// Cancels the built-in drag so the pet is dragged through PetAgent instead; entries
			// without a pet do nothing.
			context.PreventDefault ();
			if(null != petInfo)
				PetAgent.Agent.BeginDrag(petInfo);
		});

		player = KBEngine.KBEngineApp.app.player() as Avatar;
		KBEngine.Event.registerOut("OnPetUpdate", this, "UpdatePet");
		KBEngine.Event.registerOut("OnBattlePetsChange", this, "SwitchBattleState");
	}

	/// <summary>
	/// 更新宠物的信息
	/// </summary>
	/// <param name="serial"></param>
	public void UpdatePet(ulong serial)
	{
		// Ignores updates for other pets; the serial must still be a key of the player's pet
		// dictionary.
		if (petInfo != null && petInfo.serial == serial)
			PetInfo = player.PetsList [serial];
	}

	/// <summary>
	/// 调整是否处于出战中的状态
	/// </summary>
	/// <param name="before"></param>
	/// <param name="now"></param>
	public void SwitchBattleState(ulong before,ulong now)
	{
		// The event arguments are not read: the state is recomputed from the whole battle list,
		// and pets in battle show page 1 and cannot be dragged.
		battle.selectedIndex = 0;
		draggable = true;
		for (int i = 0; i < player.BattlePetList.Count; i++)
		{
			if (petInfo != null && player.BattlePetList [i].serial == petInfo.serial)
			{
				battle.selectedIndex = 1;
				draggable = false;
			}
		}
	}

	/// <summary>
	/// 去除对该对象的事件绑定。
	/// </summary>
	public override void Dispose ()
	{
		base.Dispose ();
		KBEngine.Event.deregisterOut (this);
	}
	#endregion

	string convertLevelNumber(int level)
	{
		IDataTable<DRUiText_Lan> dtb = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRUiText_Lan>();
		// The level selects a localization key by offset, so level 3 reads key 208.
		return GameEntry.GetComponent<LocalizationComponent>().Get(205 + level);
	}
}
