/*
 * Shows one shop or box item (a skill card or a card pack) as a 3D entity that sits in a numbered
 * scene slot, with price or count text and a hover tooltip. OnShow reads a five-element list
 * (window, market info, item row, logic type, slot index). For each type it draws the model,
 * registers pointer enter, exit and click handlers through the window, reparents the entity under
 * its slot, then writes the slot's text. Entering starts a polling coroutine that creates or
 * destroys a cloned tooltip depending on controller touch state, and OnExit and OnDestroy remove
 * that clone.
 */
using System;
using System.Collections;
using CALMENO;
using KBEngine;
using UnityGameFramework.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShopEntityLogic : EntityLogic
{
	protected GameObject _tip;
	
	protected ShopWindow window;
	protected TMarketItemInfos info;
	protected DRItem item;
	
	protected EntityLogicType _type;
	protected int _index;
	/// <summary>
	/// The current tooltip clone. ShowTip checks it so that only one clone exists at a time.
	/// </summary>
	private GameObject _tooltip;
	private object _data;
	public GameObject Tip
	{
		get { return this._tip; }
		private set { this._tip = value; }
	}
	public TMarketItemInfos Info
	{
		get { return this.info; }
		private set { this.info = value; }
	}
	public EntityLogicType Type
	{
		get { return this._type; }
		private set { this._type = value; }
	}
	public DRItem Item
	{
		get { return this.item; }
		private set { this.item = value; }
	}
	public int Index
	{
		get { return this._index; }
		private set { this._index = value; }
	}
	protected internal override void OnInit(object userData)
	{
		base.OnInit(userData);
	}
	protected internal override void OnShow(object userData)
	{
		base.OnShow(userData);
		//数据初始化
		var user = userData as System.Collections.Generic.List<object>;
		this.window = user[0] as ShopWindow;
		this.info = user[1] as TMarketItemInfos;
		this.item = user[2] as DRItem;
		
		this._type = (EntityLogicType)user[3];
		this._index = (int)user[4];
		
		// A new-in-box item starts hidden. The shop cases re-enable it at the end, and the box
		// cases leave it as it is.
		if(this.info.isnewinbox)
		{
			gameObject.SetActive(false);
		}

		//根据类型区分实体的初始化
		switch (this._type)
		{
			//卡片
			case EntityLogicType.showshopcard:
			ShowCard();
			//动画
			window.SceneSetEvent(this.gameObject, e =>
			{
				OnEnter(new Vector3(5.187f, 1.2f, -4.547f), Quaternion.Euler(0f, -75f, -1f), new Vector3(4f, 4f, 4f));
			}, EventTriggerType.PointerEnter);
			window.SceneSetEvent(this.gameObject, e =>
			{
				OnExit();
			}, EventTriggerType.PointerExit);
			window.SceneSetEvent(this.gameObject, e =>
			{
				window.SceneOnClick(this);
			}, EventTriggerType.PointerClick);
			
			// The slot name is the prefix plus the index, e.g. index 3 gives "GD_item03". It must
			// run before ShowShopTxt, which reads _tip.
			SetGameObject("GD_item0", new Vector3(0f, -0.15f, 0f), Quaternion.identity, new Vector3(2f, 2f, 2f));
			ShowShopTxt();
			this.gameObject.SetActive(true);
			break;
			case EntityLogicType.showshopcardbag:
			ShowCardBag();
			window.SceneSetEvent(this.gameObject, e =>
			{
				OnEnter(new Vector3(5.165f, 1.6f, -4.564f), Quaternion.Euler(90f, -75f, 0f), new Vector3(1.3f, 1.3f, 1.3f), GameObject.Find("Tooltip"));
			}, EventTriggerType.PointerEnter);
			window.SceneSetEvent(this.gameObject, e =>
			{
				OnExit();
			}, EventTriggerType.PointerExit);
			window.SceneSetEvent(this.gameObject, e =>
			{
				window.SceneOnClick(this);
			}, EventTriggerType.PointerClick);
			
			SetGameObject("GD_item0", new Vector3(0f, 0.02f, 0f), Quaternion.Euler(90f, 0f, 0f), new Vector3(0.9f, 0.9f, 0.9f));
			ShowShopTxt();
			this.gameObject.SetActive(true);
			break;
			// Text-only types get no model, handlers or slot here.
			case EntityLogicType.showshoptxt:
			break;
			case EntityLogicType.showboxcard:
			ShowCard();
			//动画
			window.SceneSetEvent(this.gameObject, e =>
			{
				OnEnter(new Vector3(4.949f, 0.6f, -4.488f), Quaternion.Euler(-30f, -75f, 0f), new Vector3(4f, 4f, 4f));
			}, EventTriggerType.PointerEnter);
			window.SceneSetEvent(this.gameObject, e =>
			{
				OnExit();
			}, EventTriggerType.PointerExit);
			window.SceneSetEvent(this.gameObject, e =>
			{
				window.SceneOnClick(this);
			}, EventTriggerType.PointerClick);
			
			// ShowBoxTxt reads isnewinbox before the flag is cleared below, so the count stays
			// transparent on this first showing only.
			SetGameObject("pay4_0", new Vector3(0f, 0f, -0.16f), Quaternion.Euler(93f, 0f, 0f), new Vector3(2f, 2f, 2f));
			ShowBoxTxt();
			if(this.info.isnewinbox)
			{
				this.info.isnewinbox = false;
			}
			break;
			case EntityLogicType.showboxcardbag:
			ShowCardBag();
			window.SceneSetEvent(this.gameObject, e =>
			{
				OnEnter(new Vector3(5.3f, 1f, -4.6f), Quaternion.Euler(60f, -75f, 0f), new Vector3(1f, 1f, 1f), GameObject.Find("Tooltip"));
			}, EventTriggerType.PointerEnter);
			window.SceneSetEvent(this.gameObject, e =>
			{
				OnExit();
			}, EventTriggerType.PointerExit);
			window.SceneSetEvent(this.gameObject, e =>
			{
				window.SceneOnClick(this);
			}, EventTriggerType.PointerClick);
			
			SetGameObject("pay4_0", new Vector3(0f, 0.05f, 0f), Quaternion.Euler(-180f, 0f, 0f), new Vector3(1f, 1f, 1f));
			ShowBoxTxt();
			if(this.info.isnewinbox)
			{
				this.info.isnewinbox = false;
			}
			break;
			case EntityLogicType.showboxtxt:
			break;
		}
	}

	protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
	{
		base.OnUpdate(elapseSeconds, realElapseSeconds);
	}
	protected virtual void SetGameObject(string pas, Vector3 pos, Quaternion rot, Vector3 scl)
	{
		// GameObject.Find matches only active objects, so a missing or inactive slot leaves _tip
		// null and the next line throws.
		this._tip = GameObject.Find(pas + this._index);
		this._tip.SetActive(true);
		this.name = "item";
		// The entity is reparented first, so the following values are relative to the slot.
		this.transform.parent = this._tip.transform;
		//并修改位置
		this.transform.localPosition = pos;
		this.transform.localRotation = rot;
		this.transform.localScale = scl;
	}
	public virtual void ShowTxt()
	{
	}
	public void ShowShopTxt()
	{
		var Canvas = _tip.transform.FindChild("Canvas");
		var priceIndex=this.info.buyCount;
		// The price list is indexed by how many have been bought, and the last price repeats. With
		// 3 prices and buyCount 5, the index becomes 2. The list needs at least one entry.
		if (priceIndex >= this.item.BuyItemCount.Count)
		{
			priceIndex = this.item.BuyItemCount.Count - 1;
		}
		var gold = Canvas.FindChild("gold").GetComponent<tk2dTextMesh>();
		gold.text = this.item.BuyItemCount[priceIndex].ToString();
		if (_type == EntityLogicType.showshopcardbag)
		{
			var count = Canvas.FindChild("count/num").GetComponent<tk2dTextMesh>();
			count.text = this.info.remainCount.ToString();
			count.maxChars=4;
			// A sold-out pack fades from 0.7 grey to 0.4. Any other pack stays at 0.7.
			if (this.info.remainCount == 0)
			{
				StartCoroutine(CardBagFadein());				
			}
			else
			{
				GetComponent<MeshRenderer>().materials[0].SetColor ("_color", new Color(0.7f,0.7f,0.7f,1f));				
			}			
		}
		//模型卡片按需添加动作与贴图
		if (_type == EntityLogicType.showshopcard)
		{
			if (this.info.remainCount == 0)
			{
				StartCoroutine(CardFadein());	
			}
			else
			{
				transform.FindChild("Card/ui").GetComponent<MeshRenderer>().materials[0].SetColor ("_color", new Color(0.7f,0.7f,0.7f,1f));				
			}		
			var isnew=true;
			// This reduces the item id to a skill id, e.g. 20123 becomes 123. The "new" badge
			// shows only if no skill the player owns has that id.
			var id = this.info.itemID % 10000;

			var texnew = Canvas.FindChild("new").GetComponent<tk2dSprite>();
			// Sprite 0 is used for Simplified Chinese and sprite 4 for every other language.
			texnew.spriteId = GameEntry.GetComponent<LocalizationComponent>().Language==GameFramework.Localization.Language.ChineseSimplified ? 0 : 4;
			texnew.gameObject.SetActive(false);
			foreach(var skill in ((Avatar)KBEngineApp.app.player()).SkillList)
			{
				if(skill.Value.skillID==id)
				{
					isnew=false;
					break;
				}
			}
			
			if(isnew)
			{
				texnew.gameObject.SetActive(true);
			}
		}
	}
	
	//卡片淡入
	IEnumerator CardFadein ()
	{
		var ui=transform.FindChild("Card/ui");
		var start = Time.time;
  		// The fade lasts 0.2 seconds and yields one frame per step. At 0.1 s the shade is 0.55.
  		while (Time.time - start <= 0.2f)
  		{
			var a=Mathf.Lerp(0.7f,0.4f,(Time.time-start)/0.2f);
			ui.GetComponent<MeshRenderer>().materials[0].SetColor ("_color", new Color(a,a,a,1f));
      		yield return 0;
  		}
	}
	
	//卡片包淡入
	IEnumerator CardBagFadein ()
	{
		var start = Time.time;
  		while (Time.time - start <= 0.2f)
  		{
			var a=Mathf.Lerp(0.7f,0.4f,(Time.time-start)/0.2f);
			GetComponent<MeshRenderer>().materials[0].SetColor ("_color", new Color(a,a,a,1f));
      		yield return 0;
  		}
	}
	
	//更新箱子文本
	public void ShowBoxTxt()
	{		
		var Canvas = _tip.transform.FindChild("Canvas");
		//商店卡片包特殊处理
		if (_type == EntityLogicType.showboxcardbag)
		{
			Canvas.Find("count").gameObject.SetActive(true);
			var img=Canvas.Find("count").GetComponent<UnityEngine.UI.RawImage>();
			var count = Canvas.FindChild("count/num").GetComponent<tk2dTextMesh>();
			count.text = this.info.buyCount.ToString();
			count.maxChars=4;
			var co=count.color;
			// Alpha 0 hides the count label and its backing image while the item is still new,
			// without deactivating them.
			co.a=this.info.isnewinbox?0f:1f;
			count.color=co;
			var co2=img.color;
			co2.a=this.info.isnewinbox?0f:1f;
			img.color=co2;			
		}
		else
		{
			Canvas.Find("count").gameObject.SetActive(false);
		}
	}
	
	protected virtual void ShowCard()
	{
		// A temporary level-1 skill record is built from the item's first parameter, so the card
		// can be drawn as that skill.
		var skillinfo = new TSkillInfos(new System.Collections.Generic.Dictionary<string, object>
		{
			["skillID"] =this.item.Parameters[0],
			["skillLevel"] = 1,
			["serial"] = (UInt64)0,
			["skillExp"] = 0,
			["isNew"] = 0
		});
		// The magic table row for that skill supplies the drawing data and the mana cost printed
		// on the card.
		var result = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRmagic>().GetDataRow(skillinfo.skillID);
		GameEntry.GetComponent<CardResourceComponent>().DrawCard(skillinfo, this.gameObject, result, result.MPCost, ShaderType.G_Star_Actor_Alpha);
		//隐藏ui属性
		transform.FindChild("Card/Canvas").gameObject.SetActive(false);
	}
	
	protected virtual void ShowCardBag()
	{
		// Only itemID matters for drawing, so serial and count are zero.
		var packinfo=new TItemInfos(new System.Collections.Generic.Dictionary<string, object>
		{
			["serial"]=(UInt64)0,
			["itemCount"]=(UInt64)0,
			["itemID"]=this.item.Id
		});
		GameEntry.GetComponent<CardResourceComponent>().DrawPackage(packinfo.itemID, this.gameObject, ShaderType.G_Star_Actor_Alpha);
	}
	public virtual void OnEnter(Vector3 pos, Quaternion rot, Vector3 scl,  GameObject obj = null)
	{
		// Each enter starts another polling coroutine, and OnExit stops them all.
		StartCoroutine(OnTouching(pos, rot, scl, obj));
	}
	
	IEnumerator OnTouching(Vector3 pos, Quaternion rot, Vector3 scl, GameObject obj = null)
	{
		while(true)
		{
			// This hides the tip on a click, a touch release or no touch, then re-checks after
			// half a second. So the tip appears only after about 0.5 s of continued touch.
			if(GvrController.ClickButtonDown || GvrController.TouchUp || GvrController.IsTouching==false)
			{
				HideTip();
			}
			yield return new WaitForSeconds (0.5f);
			if(GvrController.ClickButtonDown==false && GvrController.TouchUp==false && GvrController.IsTouching)
			{
				ShowTip(pos, rot, scl, obj);
			}			
		}
	}
	
	public virtual void OnExit()
	{
		this.StopAllCoroutines();
		HideTip();
	}
	private void ShowTip(Vector3 pos, Quaternion rot, Vector3 scl, GameObject obj = null)
	{
		if (_tooltip)
		{
			return;
		}

		// The clone has no parent, so the local values set below act as world values.
		_tooltip = Instantiate(gameObject);
		var eventTriggers=_tooltip.GetComponents<EventTrigger>();
		foreach(var trig in eventTriggers)
		{
			// Removing the triggers and the collider keeps the clone from firing this entity's
			// handlers or catching the pointer.
			Destroy(trig);
		}
	
		Destroy(_tooltip.GetComponent<BoxCollider>());
		// Card types restore the attribute canvas hidden by ShowCard and switch the card face to
		// the "G-Star-Actor" shader.
		if (_type == EntityLogicType.showshopcard || _type == EntityLogicType.showboxcard || _type == EntityLogicType.showtablecard)
		{			
			_tooltip.transform.FindChild("Card/Canvas").gameObject.SetActive(true);
			_tooltip.transform.FindChild("Card/ui").GetComponent<MeshRenderer>().material.shader=Shader.Find("G-Star-Actor");
		}
		if (obj != null)
		{
			// The shared "Tooltip" panel is filled with the localized name and description. A copy
			// of it is then attached to the clone, and the original is left active.
			obj.SetActive(true);			
			obj.transform.FindChild("title").GetComponent<tk2dTextMesh>().text=GameEntry.GetComponent<LocalizationComponent>().Get(this.item.Name);
			var txt=obj.transform.FindChild("detail").GetComponent<tk2dTextMesh>();
			txt.text=GameEntry.GetComponent<LocalizationComponent>().Get(this.item.ItemDesc);
			var a = Instantiate(obj);
			a.transform.parent = _tooltip.transform;
			a.transform.localPosition = new Vector3(0f, 0.1f, 0.2f);
			a.transform.localRotation = Quaternion.Euler(90f, -180f, 0f);
		}
		_tooltip.name="_tooltip";
		_tooltip.transform.localPosition = pos;
		_tooltip.transform.localRotation = rot;
		_tooltip.transform.localScale = scl;
	}

	private void HideTip()
	{
		if (_tooltip != null)
		{
			// Destroy takes effect at the end of the frame. Afterwards _tooltip tests as null,
			// which lets ShowTip build a new clone.
			Destroy(_tooltip);
		}
	}
	
	private void OnDestroy()
	{
		// The clone is not a child of this entity, so it has to be removed explicitly here.
		HideTip();
	}
}
