/*
 * Runs a shop screen where the player moves goods from 3D shelves into a basket and then pays for
 * the whole basket with one server request. Shelf entities are spawned from the avatar's market
 * list. Clicking a shelf entity pushes its market record onto a per-item stack in temp_Boxlst, and
 * temp_Indexlst keeps the order of the distinct item ids, which sets each item's basket slot
 * number. Clicking a basket entity pops one record back and restores the shelf's stock. Server
 * events then fade out the basket, clear it and rebuild the shelves, and the UI methods mirror the
 * same data into FairyGUI lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using UnityEngine.EventSystems;
using GameFramework.Resource;
using GameFramework.Localization;
using UnityGameFramework.Runtime;
using UnityEngine;
using CALMENO;

public class ShopWindow : FairyGUIBaseWindow
{
	/// <summary>
	/// Set to the player avatar in DataShopList; the same object is also stored in m_IM by
	/// DataInit.
	/// </summary>
	protected MarketSystem m_MS;

	protected ItemManager m_IM;

	protected SkillManager m_SM;

	// Shop项
	private List<int> _shopIDs = new List<int>();

	// Box项
	private List<int> _boxIDs = new List<int>();

	/// <summary>
	/// Distinct item ids in the order they were first picked, so that position + 1 is the basket
	/// slot number used in "pay4_0" names and entity indexes. It is null until the first pick and
	/// is set back to null by FunClearDB.
	/// </summary>
	private List<int> temp_Indexlst;

	/// <summary>
	/// Maps each item id to the market records picked for it, and the stack size is the number of
	/// units in the basket. The same shelf record is pushed again for every extra unit.
	/// </summary>
	private Dictionary<int, Stack<TMarketItemInfos>> temp_Boxlst;

	private ulong _gold;

	private ulong _meat;

	private GameObject payborder;

	/// <summary>
	/// True while guide step 2 is absent from the avatar's Guides; while it is true, shelves with
	/// index 2 to 10 get their canvas hidden and no entity.
	/// </summary>
	private bool isinguide;

    /// <summary>
    /// Scans every owned item on each read and returns the count of the item with id 990001, or 0
    /// when there is none.
    /// </summary>
    protected ulong GOLD
    {
        get
        {
            _gold = 0;
            foreach (TItemInfos item in m_IM.Itemlist.Values)
            {
                if (item.itemID == 990001)
                {
                    _gold = item.itemCount;
                }
            }
            return _gold;
        }
    }

    /// <summary>
    /// Same scan as GOLD, matching item id 990002.
    /// </summary>
    protected ulong MEAT
    {
        get
        {
            foreach (TItemInfos item in m_IM.Itemlist.Values)
            {
                if (item.itemID == 990002)
                {
                    _meat = item.itemCount;
                }
            }
            return _meat;
        }
    }


	/// <summary>
	/// DataInit has to run before SceneInit, because UpdateCoinAndMeat reads GOLD and MEAT through
	/// m_IM. Event handlers are bound by method name string, so renaming FunReceiveBuy or
	/// FunReceive silently breaks them.
	/// </summary>
	protected override void OnInit()
	{
		base.OnInit();
        List<int> guides = ((Avatar)KBEngine.KBEngineApp.app.player()).Guides;
        isinguide = guides.Contains(2) ? false : true;
		try
		{
			visible = false;
			Hide();
		}
		catch (Exception)
		{
			throw;
		}
		DataInit();
		//   初始化3D场景
		SceneInit();
		EffectInit();
		// The pay border stays hidden until SceneRefreshBoxList shows at least one basket slot.
		payborder = GameObject.Find("pay_01");
		payborder.GetOrAddComponent<PayBorder>();
		payborder.SetActive(false);
		GameEntry.GetComponent<FairyGUIComponent>().OpenUIForm<TableWindow>(new string[1] { "Shop" }, "Shop", "table", null);
		GameEntry.GetComponent<FairyGUIComponent>().OpenUIForm<EggWindow>(new string[1] { "Shop" }, "Shop", "egg", null);
		// The item and skill add/update events all route into FunReceive.
		KBEngine.Event.registerOut("onReqBuyMarket", this, "FunReceiveBuy");
		KBEngine.Event.registerOut("onAddItem", this, "FunReceive");
		KBEngine.Event.registerOut("onUpdateItem", this, "FunReceive");
		KBEngine.Event.registerOut("onAddSkill", this, "FunReceive");
		// The shelves show the market list that came with the avatar.
		OnOpen();
    }

	// Bought goods arrive as items (1) or skills (2) with the shelf they came from.
	public void FunReceive(object data, int source)
	{
		// TSkillInfos goes to type 2; anything else is treated as an item and cast to TItemInfos
		// in FunReceiveData.
		FunReceiveData(data is TSkillInfos ? 2 : 1, source, data);
	}

	public override void Dispose()
	{
		// Handlers are removed before the base dispose so that later server events no longer reach
		// this window.
		KBEngine.Event.deregisterOut(this);
		base.Dispose();
	}

    #region Scene
    public virtual void SceneInit()
    {
        SceneInitButton();
        UpdateCoinAndMeat();
	}

    /// <summary>
    /// 预加载
    /// </summary>
	private void EffectInit()
	{
		// For each effect id that has a data row, registers its path with the card resource
		// component and loads it asynchronously, adding the asset once it arrives. Ids 9008 and
		// 9009 are the ones MediaControl spawns later.
		CardResourceComponent cardResourceComponent = GameEntry.GetComponent<CardResourceComponent>();
		foreach (int id in new int[4] { 9002, 9003, 9008, 9009 })
		{
			DReffect dReffect = DataGetDReffect(id);
			if (dReffect != null)
			{
				cardResourceComponent.AddLoad(dReffect.AssetPath);
				GameEntry.GetComponent<ResourceComponent>().LoadAsset(dReffect.AssetPath, new LoadAssetCallbacks((string assetName, object asset, float duration, object userData) =>
				{
					cardResourceComponent.AddEffect(asset);
				}));
			}
		}
	}

    public void UpdateCoinAndMeat()
    {
        // Each line looks the object up again by name; if an object is absent from the scene, the
        // chained calls throw a NullReferenceException.
        GameObject.Find("jy_wj_shop_02").transform.FindChild("Canvas/gold").GetComponent<UnityEngine.UI.Text>().text = GOLD.ToString();
        GameObject.Find("jy_wj_shop_02").transform.FindChild("tip/title").GetComponent<tk2dTextMesh>().text = GameEntry.GetComponent<LocalizationComponent>().Get(2100132);
        GameObject.Find("jy_wj_shop_02").transform.FindChild("tip/detail").GetComponent<tk2dTextMesh>().text = GameEntry.GetComponent<LocalizationComponent>().Get(2100079);
        GameObject.Find("Rou").transform.FindChild("Canvas/cost/gold").GetComponent<tk2dTextMesh>().text = MEAT.ToString();
        GameObject.Find("Rou").transform.FindChild("tip/title").GetComponent<tk2dTextMesh>().text = GameEntry.GetComponent<LocalizationComponent>().Get(2100133);
        GameObject.Find("Rou").transform.FindChild("tip/detail").GetComponent<tk2dTextMesh>().text = GameEntry.GetComponent<LocalizationComponent>().Get(2100080);
    }
	/// <summary>
	/// Hooks a pointer click on the shopping cart object to the same buy request as the UI button.
	/// </summary>
	private void SceneInitButton()
	{
		ShopEntityLogic entLogic = new ShopEntityLogic();
		GameObject go = GameObject.Find("jy_wj_shoppingcart_02_01").gameObject;
		SceneSetEvent(go, SceneOnClickBuy, EventTriggerType.PointerClick);
	}

	/// <summary>
	/// Resets every basket slot under "pay4": hides its number and count canvases and clears the
	/// number text back to white.
	/// </summary>
	private void SceneInitBoxTxt()
	{
		Transform tans = GameObject.Find("pay4").transform;
		for (var i = 0; i < GameObject.Find("pay4").transform.childCount; i++)
		{
			tans.GetChild(i).transform.Find("Canvas/num").gameObject.SetActive(false);
			tans.GetChild(i).transform.Find("Canvas/count").gameObject.SetActive(false);
			UnityEngine.UI.Text txt = tans.GetChild(i).transform.FindChild("Canvas/num").GetComponent<UnityEngine.UI.Text>();
			txt.text = string.Empty;
			txt.color = Color.white;
		}
	}

	/// <summary>
	/// Hides every shelf entity spawned so far; the HasEntity check skips ids that are already
	/// gone.
	/// </summary>
	private void SceneInitShopList()
	{
		for (int i = 0; i < _shopIDs.Count; i++)
		{
			if (GameEntry.GetComponent<EntityComponent>().HasEntity(_shopIDs[i]))
			{
				GameEntry.GetComponent<EntityComponent>().HideEntity(_shopIDs[i]);
			}
		}
		_shopIDs.Clear();
	}

	private void SceneInitBoxList()
	{
		for (int i = 0; i < _boxIDs.Count; i++)
		{
			if (GameEntry.GetComponent<EntityComponent>().HasEntity(_boxIDs[i]))
			{
				GameEntry.GetComponent<EntityComponent>().HideEntity(_boxIDs[i]);
			}
		}
		_boxIDs.Clear();
	}

	/// <summary>
	/// Rebuilds the shelves from m_MS.ShopList. Each entity gets userData [window, market record,
	/// item row, logic type, shelf index], and slot 3 is overwritten with the card or card-bag
	/// type. The shelf slot object is "GD_item0" plus the index, for example index 3 gives
	/// "GD_item03".
	/// </summary>
	private void SceneRefreshShopList()
	{
		SceneInitShopList();
		int num = 0;
		foreach (TMarketItemInfos value in m_MS.ShopList.Values)
		{
            List<object> list = new List<object>();
            DRItem dRItem = DataGetDRItem(value);
			EntityLogicType type = EntityLogicType.showshoptxt;
			list.Add(this);
			list.Add(value);
			list.Add(dRItem);
			list.Add(type);
			list.Add(value.index);
			value.ToString();
			// Empty shelves and items without a data row get no entity and keep their slot canvas
			// as it was.
			if (value.itemID == 0 || dRItem == null)
            {
                continue;
			}
			if (isinguide && value.index != 1 && value.index < 11)
			{
				GameObject.Find("GD_item0" + value.index.ToString()).transform.FindChild("Canvas").gameObject.SetActive(false);
				continue;
			}
			if (value.index < 11)
			{
				GameObject.Find("GD_item0" + value.index.ToString()).transform.FindChild("Canvas").gameObject.SetActive(true);
			}
			// Item types other than card and card bag spawn nothing.
			switch ((ItemType)dRItem.ItemType)
			{
				case ItemType.card:
					num = LocalEntityId.instence.GetNextLocalEntityId();
					_shopIDs.Add(num);
					list[3] = EntityLogicType.showshopcard;
					GameEntry.GetComponent<EntityComponent>().ShowEntity(num, typeof(ShopEntityLogic), "Assets/Model/Card/Card01/Kapai.prefab", "Skill", list);
					break;
				case ItemType.cardbag:
					num = LocalEntityId.instence.GetNextLocalEntityId();
					_shopIDs.Add(num);
					list[3] = EntityLogicType.showshopcardbag;
					GameEntry.GetComponent<EntityComponent>().ShowEntity(num, typeof(ShopEntityLogic), "Assets/Model/Packge/jy_wj_Package_01.prefab", "CardBag", list);
					break;
			}
		}
	}

	/// <summary>
	/// Rebuilds every basket entity from scratch. Each distinct item gets one entity built from a
	/// copy of its top record, with BuyCount set to its stack size; for example, three units of one
	/// item give one entity with count 3 at slot i + 1.
	/// </summary>
	private void SceneRefreshBoxList(ShopEntityLogic sel = null)
	{
		SceneInitBoxList();
		SceneInitBoxTxt();
		if (temp_Indexlst == null)
		{
			return;
		}
		payborder.SetActive(false);
		for (int i = 0; i < temp_Indexlst.Count; i++)
		{
			TMarketItemInfos tMarketItemInfos = new TMarketItemInfos();
			tMarketItemInfos.CopyFrom(temp_Boxlst[temp_Indexlst[i]].Peek());
			tMarketItemInfos.BuyCount = temp_Boxlst[temp_Indexlst[i]].Count;
			List<object> list = new List<object>();
			DRItem dataRow = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRItem>().GetDataRow(temp_Indexlst[i]);
			EntityLogicType type = EntityLogicType.showboxtxt;
			list.Add(this);
			list.Add(tMarketItemInfos);
			list.Add(dataRow);
			list.Add(type);
			list.Add(i + 1);
			int num = LocalEntityId.instence.GetNextLocalEntityId();
			_boxIDs.Add(num);
			// An id is reserved in _boxIDs even for types that spawn nothing, so SceneInitBoxList
			// simply skips it.
			switch ((ItemType)dataRow.ItemType)
			{
				case ItemType.card:
					list[3] = EntityLogicType.showboxcard;
					GameEntry.GetComponent<EntityComponent>().ShowEntity(num, typeof(ShopEntityLogic), "Assets/Model/Card/Card01/Kapai.prefab", "Skill", list);
					break;
				case ItemType.cardbag:
					list[3] = EntityLogicType.showboxcardbag;
					GameEntry.GetComponent<EntityComponent>().ShowEntity(num, typeof(ShopEntityLogic), "Assets/Model/Packge/jy_wj_Package_01.prefab", "CardBag", list);
					break;
			}
			payborder.SetActive(true);
			// The first-pick flag set in FunWantToBuy is cleared after the item has been shown
			// once.
			if (temp_Boxlst[temp_Indexlst[i]].Peek().isnewinbox)
			{
				temp_Boxlst[temp_Indexlst[i]].Peek().isnewinbox = false;
			}
		}
	}


	/// <summary>
	/// Reuses the object's EventTrigger or adds one, then appends a new entry; calling this twice
	/// for the same event makes the action run twice.
	/// </summary>
	public virtual void SceneSetEvent(GameObject go, UnityEngine.Events.UnityAction<BaseEventData> action, EventTriggerType eventID)
	{
		EventTrigger component = ((!(go.GetComponent<EventTrigger>() != null)) ? go.AddComponent<EventTrigger>() : go.GetComponent<EventTrigger>());
		if (component.triggers.Count == 0)
		{
			component.triggers = new List<EventTrigger.Entry>();
		}
		UnityEngine.Events.UnityAction<BaseEventData> call = action.Invoke;
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = eventID;
		entry.callback.AddListener(call);
		component.triggers.Add(entry);
	}

	/// <summary>
	/// Called with the clicked ShopEntityLogic and does nothing until guide step 1 is present.
	/// Shelf clicks add one unit and rebuild the basket; basket clicks remove one unit and refresh
	/// the shelf it came from.
	/// </summary>
	public virtual void SceneOnClick(object obj)
	{
        if (!((Avatar)KBEngine.KBEngineApp.app.player()).Guides.Contains(1))
		{
			return;
		}
		ShopEntityLogic shopEntityLogic = obj as ShopEntityLogic;
		if (shopEntityLogic.Type == EntityLogicType.showshopcard || shopEntityLogic.Type == EntityLogicType.showshopcardbag)
		{
			FunWantToBuy(shopEntityLogic);
			shopEntityLogic.ShowShopTxt();
			SceneRefreshBoxList(shopEntityLogic);
		}
		if (shopEntityLogic.Type == EntityLogicType.showboxcard || shopEntityLogic.Type == EntityLogicType.showboxcardbag)
		{
			int index = -1;
			// index receives the shelf index of the popped record and stays -1 if the item id was
			// not in the basket.
			FunUnWantToBuy(shopEntityLogic, ref index);
			GameObject gameObject = shopEntityLogic.gameObject;
			// The shelf entity sits as the "item" child of its "GD_item0" slot object.
			shopEntityLogic = GameObject.Find("GD_item0" + index + "/item").GetComponent<ShopEntityLogic>();
			shopEntityLogic.ShowShopTxt();
			// When the last unit of the item has gone, the basket entity fades out before the
			// rebuild. A card bag with units left is rebuilt at once so its count updates.
			if (!temp_Boxlst.ContainsKey(shopEntityLogic.Info.itemID))
			{
				ItemControl(gameObject, false, null, () => { SceneRefreshBoxList(); });
			}
			else if (gameObject.GetComponent<ShopEntityLogic>().Type == EntityLogicType.showboxcardbag)
			{
				SceneRefreshBoxList();
			}
		}
        // Until guide step 2 is done, every guide arrow is hidden except the one pointing at pay.
        if (!((Avatar)KBEngine.KBEngineApp.app.player()).Guides.Contains(2))
        {
            DetailArrow.Instance.HideALL();
            DetailArrow.Instance.GetArrowByPosition(DetailArrowPosition.pay).SetActive(true);
        }
	}

	private void SceneOnClickBuy(BaseEventData data)
	{
		FunRequestBuy();
	}

	#endregion

	# region UI
	private FairyGUI.GTextField m_Title;

    private FairyGUI.GTextField m_Shoptt;

    private FairyGUI.GTextField m_Goldtt;

    private FairyGUI.GTextField m_Goldct;

    private FairyGUI.GTextField m_Boxtt;

    private FairyGUI.GButton m_Buybtn;

    private FairyGUI.GList m_Shoplst;

    private FairyGUI.GList m_Boxlst;

	/// <summary>
	/// Binds the FairyGUI children by their package names, hides the title fields, fills both lists
	/// and attaches click handlers.
	/// </summary>
	protected virtual void UIInit()
	{
        m_Title = (contentPane.GetChild("n1").asTextField);
        m_Shoptt = (contentPane.GetChild("n2").asTextField);
        m_Goldtt = (contentPane.GetChild("n10").asTextField);
        m_Goldct = (contentPane.GetChild("n5").asTextField);
        m_Boxtt = (contentPane.GetChild("n8").asTextField);
        m_Buybtn = (contentPane.GetChild("n11").asButton);
        m_Shoplst = (contentPane.GetChild("n0").asList);
        m_Boxlst = (contentPane.GetChild("n4").asList);

        m_Title.visible = (false);
        m_Shoptt.visible = (false);
        m_Goldtt.visible = (false);
        m_Boxtt.visible = (false);

        UIRefreshShopList();
		UIInitBoxList();

        m_Buybtn.onClick.Add(OnClickBuy);
        m_Shoplst.onClickItem.Add(OnClickShopListItem);
        m_Boxlst.onClickItem.Add(OnClickBoxListItem);
	}

	private void UIRefreshInfoTxt()
	{
        m_Goldtt.text = "100g";
    }

	/// <summary>
	/// Fills at most 9 buttons, taking them in the dictionary's enumeration order.
	/// </summary>
	private void UIRefreshShopList()
	{
		int num = 0;
		foreach (TMarketItemInfos value in m_MS.ShopList.Values)
		{
			GButton gButton = m_Shoplst.GetChildAt(num++).asButton;
			gButton.data = value;
			UIShowShopListItem(gButton);
            if (num == 9)
            {
                break;
            }
		}
	}

	private void UIShowShopListItem(GButton gbt)
	{
		TMarketItemInfos tMarketItemInfos = (TMarketItemInfos)gbt.data;
		DRItem dRItem = DataGetDRItem(tMarketItemInfos);
        gbt.GetChild("name").asTextField.text = tMarketItemInfos.itemID.ToString();
        gbt.GetChild("num").asTextField.text = tMarketItemInfos.remainCount.ToString() + "/" + tMarketItemInfos.totalCount.ToString();
        gbt.GetChild("cost").asTextField.text = "100G";
	}

	/// <summary>
	/// Fills at most 7 buttons, because the loop breaks after i is 6, and it needs temp_Indexlst to
	/// be non-null.
	/// </summary>
	private void UIRefreshBoxList()
	{
		for (int i = 0; i < temp_Indexlst.Count; i++)
		{
			GButton gButton = m_Boxlst.GetChildAt(i).asButton;
			gButton.visible = true;
			gButton.data = temp_Boxlst[temp_Indexlst[i]].Peek();
			UIShowBoxListItem(gButton);
            if (i == 6)
            {
                break;
            }
        }
	}

	private void UIShowBoxListItem(GButton gbt)
	{
		TMarketItemInfos tMarketItemInfos = (TMarketItemInfos)gbt.data;
		// A record with buyCount 0 hides its button and detaches its data, and the text fields are
		// still written afterwards.
		if (tMarketItemInfos.buyCount == 0)
		{
			gbt.data = null;
			gbt.visible = false;
		}
		DRItem dRItem = DataGetDRItem(tMarketItemInfos);
        gbt.GetChild("name").asTextField.text = tMarketItemInfos.itemID.ToString();
        gbt.GetChild("num").asTextField.text = tMarketItemInfos.buyCount.ToString();
        gbt.GetChild("cost").asTextField.text = "100G";
    }

	/// <summary>
	/// Hides every basket button and clears its data; returns early when UIInit has not bound the
	/// list.
	/// </summary>
	private void UIInitBoxList()
	{
		if (m_Boxlst == null)
		{
			return;
		}
		for (int i = 0; i < m_Boxlst.numChildren; i++)
		{
			m_Boxlst.GetChildAt(i).visible = false;
            m_Boxlst.GetChildAt(i).asButton.data = null;
        }
	}

	private void OnShowTips(string content)
	{
	}

	private void OnDragShopListItem()
	{
	}

	private void OnDragBoxListItem()
	{
	}

	private void OnClickBoxListItem(EventContext context)
	{
        UIShowBoxListItem((GButton)context.data);
        UIRefreshShopList();
    }

	private void OnClickShopListItem(EventContext context)
	{
        UIShowShopListItem((GButton)context.data);
        UIRefreshBoxList();
    }

	private void OnClickBuy()
	{
        FunRequestBuy();
    }

	/// <summary>
	/// Returns every basket unit to its shelf stock first, then clears both the scene basket and
	/// the UI basket.
	/// </summary>
	private void OnClear()
	{
		FunClearDB();
		SceneInitBoxTxt();
		SceneInitBoxList();
		UIInitBoxList();
	}
    #endregion

    protected override void OnHide()
    {
        base.OnHide();
	}

	protected override void OnShown()
    {
        base.OnShown();
	}

	public void OnOpen()
	{
		SceneRefreshShopList();
	}

	/// <summary>
	/// Empties the basket (restoring stock) and removes every spawned shelf and basket entity.
	/// </summary>
	public void OnClose()
	{
		FunClearDB();
		SceneInitBoxTxt();
		SceneInitBoxList();
		SceneInitShopList();
	}

	/// <summary>
	/// The price comes from BuyItemCount, indexed by the record's buyCount and clamped to its last
	/// entry; for example, prices [10,20,30] with buyCount 5 give index 2, so the price is 30. This
	/// price is compared with the current gold count.
	/// </summary>
	private void FunWantToBuy(object data)
	{
		if (data != null)
		{
			TMarketItemInfos info = ((ShopEntityLogic)data).Info;
			info.ToString();
			DRItem dRItem = DataGetDRItem(info);
			int index = info.buyCount;
			if (index >= dRItem.BuyItemCount.Count)
			{
				index = dRItem.BuyItemCount.Count - 1;
			}
			int num = dRItem.BuyItemCount[index];
			if (GOLD >= (ulong)num)
			{
				// An empty shelf plays the supply media and adds nothing.
				if (info.remainCount == 0)
				{
					MediaControl(Media.shopsupply);
					return;
				}
				// Reduces the shelf stock right away, so the shelf shows the reserved unit as
				// taken.
				info.SubremainCount();
				if (temp_Indexlst == null)
				{
					temp_Indexlst = new List<int>();
				}
				if (!temp_Indexlst.Contains(info.itemID))
				{
					temp_Indexlst.Add(info.itemID);
				}
				if (temp_Boxlst != null && temp_Boxlst.ContainsKey(info.itemID))
				{
					temp_Boxlst[info.itemID].Push(info);
				}
				else
				{
					if (temp_Boxlst == null)
					{
						temp_Boxlst = new Dictionary<int, Stack<TMarketItemInfos>>();
					}
					// Only the first unit of an item creates its stack and fades in its slot; for
					// example, the third distinct item uses slot "3", which is "pay4_03".
					info.isnewinbox = true;
					Stack<TMarketItemInfos> stack = new Stack<TMarketItemInfos>();
					stack.Push(info);
					temp_Boxlst.Add(info.itemID, stack);
					ItemControl(((ShopEntityLogic)data).gameObject, true, (temp_Indexlst.IndexOf(info.itemID) + 1).ToString());
				}
				MediaControl(Media.click, data);
				// The shop-to-box effect plays only on the first unit of an item.
				if (temp_Boxlst[info.itemID].Count == 1)
				{
					MediaControl(Media.shoptobox, temp_Indexlst.IndexOf(info.itemID) + 1);
				}
				GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click_correct,null);
			}
			else
			{
				// Not enough gold shows a tip, plays the refusal sound and opens the coin shop
				// prefab for the current language in coin mode.
				Tooltip.Instance.Tip(GameEntry.GetComponent<LocalizationComponent>().Get(211), GameEntry.GetComponent<LocalizationComponent>().Get(212) + GOLD);
				GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click_cannot,null);
				MediaControl(Media.shopgold);
				UnityEngine.Object original = null;
				if (GameEntry.GetComponent<LocalizationComponent>().Language == Language.ChineseSimplified)
				{
					original = Resources.Load("CoinShop");
				}
				else
				{
					original = Resources.Load("CoinShop-en");
				}
				GameObject ins = UnityEngine.Object.Instantiate(original) as GameObject;
				CoinShop cs = ins.GetComponent<CoinShop>();
				cs.SetCoinorMeat(true);
			}
		}
	}

	/// <summary>
	/// The entity's 1-based Index selects the item id from temp_Indexlst, and the newest unit is
	/// popped and its stock restored. An emptied item is removed from both collections, which
	/// shifts later items down one slot, so the caller rebuilds the basket.
	/// </summary>
	private void FunUnWantToBuy(object data, ref int index)
	{
		if (data != null)
		{
			ShopEntityLogic shopEntityLogic = data as ShopEntityLogic;
			int num = temp_Indexlst[shopEntityLogic.Index - 1];
			if (temp_Boxlst.ContainsKey(num))
			{
				TMarketItemInfos tMarketItemInfos = temp_Boxlst[num].Pop();
				index = tMarketItemInfos.index;
				tMarketItemInfos.AddremainCount();
				if (temp_Boxlst[num].Count == 0)
				{
					temp_Boxlst[num] = null;
					temp_Boxlst.Remove(num);
					temp_Indexlst.Remove(num);
					MediaControl(Media.click, data);
				}
				GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click_cannot,null);
			}
		}
	}

	private void FunRequestBuy()
	{
		DataRequstBuy();
	}

	/// <summary>
	/// Every basket unit gives its stock back before the collections are dropped, and both fields
	/// end up null.
	/// </summary>
	private void FunClearDB()
	{
		if (temp_Indexlst != null && temp_Indexlst.Count > 0)
		{
			temp_Indexlst.Clear();
			temp_Indexlst = null;
		}
		if (temp_Boxlst != null && temp_Boxlst.Count > 0)
		{
			foreach (Stack<TMarketItemInfos> value in temp_Boxlst.Values)
			{
				while (value.Count > 0)
				{
					TMarketItemInfos tMarketItemInfos = value.Pop();
					tMarketItemInfos.AddremainCount();
				}
			}
			temp_Boxlst.Clear();
		}
		temp_Boxlst = null;
	}

	/// <summary>
	/// Code is the purchase result; the pay border is hidden for every result. On success each
	/// basket slot fades out, the guide step is recorded, the market list is requested again and
	/// the shelves are rebuilt. Code 2 opens the coin shop, with Args choosing coin mode for 990001
	/// or meat mode and placement for 990002.
	/// </summary>
	public void FunReceiveBuy(int Code, int Args)
	{
		payborder.SetActive(false);
		string text = string.Empty;
		switch (Code)
		{
			case 0:
				text = "成功";
				if (temp_Boxlst != null)
				{
					for (int i = 0; i < temp_Indexlst.Count; i++)
					{
						MediaControl(Media.click, i + 1);
						// The OnClear callback runs after each one-second fade; the first run
						// empties the basket and later runs find it already empty.
						ItemControl(GameObject.Find("pay4_0" + (i + 1)).transform.FindChild("item").gameObject, false, null, () => { OnClear(); });
                        ((Avatar)KBEngine.KBEngineApp.app.player()).setNewGuides(2);
                    }
				}
				((Avatar)KBEngine.KBEngineApp.app.player()).reqMarketList();
				SceneRefreshShopList();
				break;
			case 1:
				text = "商品不足";
				break;
			case 2:
				{
					text = "货币不足";
					UnityEngine.Object original = null;
					if (GameEntry.GetComponent<LocalizationComponent>().Language == Language.ChineseSimplified)
					{
						original = Resources.Load("CoinShop");
					}
					else
					{
						original = Resources.Load("CoinShop-en");
					}
					GameObject ins = UnityEngine.Object.Instantiate(original) as GameObject;
					CoinShop cs = ins.GetComponent<CoinShop>();
					if(Args == 990001)
					{
						Tooltip.Instance.Tip(GameEntry.GetComponent<LocalizationComponent>().Get(226), GameEntry.GetComponent<LocalizationComponent>().Get(227) + GOLD);
						cs.SetCoinorMeat(true);
					}
					else if(Args == 990002)
					{
						Tooltip.Instance.Tip(GameEntry.GetComponent<LocalizationComponent>().Get(226), GameEntry.GetComponent<LocalizationComponent>().Get(227) + MEAT);
						cs.SetTransform(new Vector3(4.347f, 1.400f, -3.260f), new Vector3(0f, -0.03f, 0f));
						cs.SetCoinorMeat(false);
					}
					break;
				}
			case 3:
				text = "商品不存在";
				break;
			case 4:
				text = "其他错误";
				break;
		}
		text = string.Empty;
		switch (Args)
		{
			case 0:
				text = "成功";
				break;
			case 1:
				text = "商品槽";
				break;
			case 2:
				text = "货币ID";
				break;
			case 3:
				text = "商品槽";
				break;
			case 4:
				break;
		}
	}

	/// <summary>
	/// Goods with a negative source, or goods that arrive when no basket exists, get no animation.
	/// </summary>
	public virtual void FunReceiveData(int type, int source, object data)
	{
		if (source < 0)
		{
			return;
		}
		if (temp_Boxlst == null)
		{
			return;
		}
		switch (type)
		{
			case 1:
				FunReceiveData((TItemInfos)data, source);
				break;
			case 2:
				FunReceiveData((TSkillInfos)data, source);
				break;
			case 3:
				FunReceiveData((TPetInfos)data, source);
				break;
		}
	}

	protected virtual void FunReceiveData(TItemInfos item, int source)
	{
		// A card bag plays its table media and reinitialises the shop's table window so it shows
		// the new bag.
		switch ((ItemType)DataGetDRItem(item).ItemType)
		{
			case ItemType.cardbag:
            MediaControl(Media.cardbagtotable, source);
				((TableWindow)GameEntry.GetComponent<FairyGUIComponent>().GetUIForm("Shop", "table")).OnInit();
                break;
			case ItemType.egglv0:
				break;
            case ItemType.egglv2:
                break;
		}
	}

	/// <summary>
	/// A received skill plays its collection media and empties the basket.
	/// </summary>
	protected virtual void FunReceiveData(TSkillInfos card, int source)
	{
		MediaControl(Media.cardtocollection, source);
		OnClear();
	}

	protected virtual void FunReceiveData(TPetInfos pet, int source)
	{
		MediaControl(Media.cardtocollection, source);
	}

	/// <summary>
	/// The avatar is used as both the market source and the item source, so this has to run before
	/// anything reads GOLD or MEAT.
	/// </summary>
	protected virtual void DataInit()
	{
		DataShopList();
		m_IM = (Avatar)KBEngine.KBEngineApp.app.player();
	}

	private void DataShopList()
	{
		m_MS = (Avatar)KBEngine.KBEngineApp.app.player();
	}

	/// <summary>
	/// Counts the units per shelf index across all stacks; for example, two units from shelf 4 and
	/// one from shelf 7 give {4:2, 7:1}. Indexing ShopList throws if a shelf index has left the
	/// market list. Nothing is sent when the basket is null.
	/// </summary>
	private void DataRequstBuy()
	{
		if (temp_Boxlst != null)
		{
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			foreach (Stack<TMarketItemInfos> value in temp_Boxlst.Values)
			{
				foreach (TMarketItemInfos item in value)
				{
					if (dictionary.ContainsKey(item.index))
					{
						dictionary[item.index]++;
					}
					else
					{
						dictionary.Add(item.index, 1);
					}
				}
			}
			foreach (int index in dictionary.Keys)
			{
				TMarketItemInfos tMarketItemInfos = m_MS.ShopList[index];
				tMarketItemInfos.ToString();
                Debug.LogError("购买##槽位:" + tMarketItemInfos.index + ";;物品ID:" + tMarketItemInfos.itemID + ";;个数" + dictionary[index]);
			}
			m_MS.reqBuyMarket(dictionary);
			GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.money_spend, null);
		}
	}

	protected virtual void DataRequstUseItem(int id)
	{
		m_IM.reqUserItem(id, 1uL);
	}

	protected DReffect DataGetDReffect(int id)
	{
		return GameEntry.GetComponent<DataTableComponent>().GetDataTable<DReffect>().GetDataRow(id);
	}

	protected DRItem DataGetDRItem(TMarketItemInfos info)
	{
		return DataGetDRItem(info.itemID);
	}

	protected DRItem DataGetDRItem(TItemInfos info)
	{
		return DataGetDRItem(info.itemID);
	}

	protected DRItem DataGetDRItem(int id)
	{
		return GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRItem>().GetDataRow(id);
	}

	protected DRmagic DataGetDRmagic(TSkillInfos info)
	{
		return DataGetDRmagic(info.skillID);
	}

	protected DRmagic DataGetDRmagic(int id)
	{
		return GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRmagic>().GetDataRow(id);
	}

	protected DRpet DataGetDRpet(int id)
	{
		return GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRpet>().GetDataRow(id);
	}

	/// <summary>
	/// The card-bag and collection cases cast data1 to int, so callers must pass an int.
	/// </summary>
	public virtual void MediaControl(Media type, object data1 = null, object data2 = null)
	{
		switch (type)
		{
			case Media.click:
				MediaShow(9009, typeof(MediaClick), data1);
				break;
			case Media.shoptobox:
				MediaShow(9008, typeof(MediaShowItem), data1);
				break;
			case Media.shopgold:
				MediaInShortSupply();
				break;
			case Media.shopsupply:
				MediaGoldIstEnough();
				break;
			case Media.cardbagtotable:
				MediaCardBagToTable((int)data1);
				break;
			case Media.cardtocollection:
				MediaCardToCollection((int)data1);
				break;
		}
	}

	/// <summary>
	/// The spawned effect receives [data, effect duration] as userData; an id without an effect row
	/// throws a NullReferenceException at the Duration read.
	/// </summary>
	protected virtual void MediaShow(int id, Type mediatype, object data = null)
	{
		DReffect dReffect = DataGetDReffect(id);
		object[] userData = new object[2] { data, dReffect.Duration };
		GameEntry.GetComponent<EntityComponent>().ShowEntity(LocalEntityId.instence.GetNextLocalEntityId(), mediatype, dReffect.AssetPath, "Effect", userData);
	}

	/// <summary>
	/// isshow fades from 0 to 1, otherwise from 1 to 0. The coroutine runs on the shared
	/// CoroutineComponent rather than on this window.
	/// </summary>
	public void ItemControl(GameObject obj, bool isshow, string index = null, Action callback = null)
	{
		float start = (isshow ? 0 : 1);
		float end = (isshow ? 1 : 0);
		GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(control(obj, start, end, index, callback));
	}

	/// <summary>
	/// With an index, waits frame by frame until slot "pay4_0" plus the index has its "item" child
	/// and then fades that child instead of obj. Opacity is lerped over one second; for example,
	/// 0.25 s into a fade-in gives 0.25.
	/// </summary>
	private IEnumerator control(GameObject obj, float start, float end, string index = null, Action callback = null)
	{
		if (index != null)
		{
			GameObject par = GameObject.Find("pay4_0" + index);
			while (par.transform.FindChild("item") == null)
			{
				yield return new WaitForEndOfFrame();
			}
			obj = par.transform.FindChild("item").gameObject;
			obj.SetActive(true);
		}
		float starttime = Time.time;
		Renderer[] renderer = obj.transform.GetComponentsInChildren<Renderer>();
		Transform canvas = obj.transform.FindChild("Card/Canvas");
        UnityEngine.UI.Text title = null;
        UnityEngine.UI.Text description = null;
        UnityEngine.UI.RawImage MP = null;
        // obj's parent must have a "Canvas/count" image with a "num" child, or this lookup throws.
        UnityEngine.UI.RawImage count = obj.transform.parent.FindChild("Canvas/count").GetComponent<UnityEngine.UI.RawImage>();
		tk2dTextMesh num = count.transform.FindChild("num").GetComponent<tk2dTextMesh>();
		if (canvas != null)
		{
			title = obj.transform.FindChild("Card/Canvas/title").GetComponent<UnityEngine.UI.Text>();
			description = obj.transform.FindChild("Card/Canvas/description").GetComponent<UnityEngine.UI.Text>();
			MP = obj.transform.FindChild("Card/Canvas/MP").GetComponent<UnityEngine.UI.RawImage>();
		}
		while (Time.time - starttime <= 1f)
		{
			float r = Mathf.Lerp(start, end, (Time.time - starttime) / 1f);
			foreach (Renderer renderer2 in renderer)
			{
				// If a renderer is destroyed during the fade, the coroutine stops without running
				// the callback.
				if (renderer2 == null)
				{
					yield break;
				}
				renderer2.material.SetFloat("_OpacityPower", r);
			}
			if (canvas != null)
			{
				Color color = title.color;
				color.a = r;
				title.color = color;
				color = description.color;
				color.a = r;
				description.color = color;
				color = MP.color;
				color.a = r;
				MP.color = color;
			}
			// The count badge fades only while it is active.
			if (count.gameObject.activeSelf)
			{
				Color color = count.color;
				color.a = r;
				count.color = color;
				color = num.color;
				color.a = r;
				num.color = color;
			}
			yield return 0;
		}
		if (callback != null)
		{
			callback();
		}
	}

	private void MediaInShortSupply()
	{
	}

	private void MediaGoldIstEnough()
	{
	}


	private void MediaCardBagToTable(int pos)
	{
	}

	private void MediaCardToCollection(int pos)
	{
	}
}
