/*
 * Paged, filterable list of the local player's pets, three per page, with a page indicator. Each
 * rebuild fills the list from the player's pet dictionary, filtered by the attribute filter's
 * selected page name. It then recounts the pages and resets to the first page. The list rebuilds
 * on filter changes and on the OnPetListUpdate server event, while scrolling and controller swipes
 * move the page indicator.
 */
using System.Collections;
using System.Collections.Generic;

using FairyGUI;
using FairyGUI.Utils;
using UnityGameFramework.Runtime;
using DG.Tweening;
using GameFramework;
using CALMENO;
using UnityEngine;

/// <summary>
/// 显示战宠列表的组件。
/// </summary>
public class PetList : GComponent
{
	GList petList; //显示列表
	GList pageIndex; //翻页对应的指示器

	Controller propFilter; //属性过滤器
	Controller scroll; //控制是否可以滚动的控制器
	EventListener onTouchDown;//触屏事件
	#region override functions
	public override void ConstructFromXML (XML xml)
	{
		base.ConstructFromXML (xml);

		petList = this.GetChild ("pets").asList;
		pageIndex = this.GetChild ("index").asList;

		propFilter = GetController ("propFilter");
		scroll = GetController ("scroll");

		// The parent's BoxCollider is enabled only when the scroll controller is off its first
		// page.
		scroll.onChanged.Add ((EventContext context) => 
		{
			((displayObject.gameObject.transform.parent.GetComponent ("BoxCollider")) as BoxCollider).enabled = scroll.selectedIndex == 0?false:true;
		});

		propFilter.onChanged.Add (UpdateList);

		petList.scrollPane.onScroll.Add (updatePagePointer);

		UpdateList ();

		this.onTouchDown = new EventListener (this,"onTouchDown");

		this.onTouchDown.Add (() => {
			GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(swipe());
		});

		KBEngine.Event.registerOut ("OnPetListUpdate",this, "UpdateList");
	}


	#endregion
	/// <summary>
	/// 滑动屏幕
	/// </summary>
	/// <returns></returns>
	IEnumerator swipe()
	{
		Vector2 original = GvrController.TouchPos;
		while (true) 
		{
			yield return null;
			// Polls once per frame until the touch ends or a click arrives, then compares the
			// touch positions.
			if (GvrController.ClickButtonDown || GvrController.TouchUp || (!GvrController.IsTouching)) 
			{
				break;
			}
		}
		Vector2 offset = GvrController.TouchPos - original;
		// Swipes shorter than 0.3 are ignored; a rightward swipe such as (0.5,0.1) goes back one
		// page, and a leftward one goes forward.
		if (offset.magnitude > 0.3f) 
		{
			if (offset.x > 0)
				petList.scrollPane.currentPageX--;
			else 
				petList.scrollPane.currentPageX++;
			
		}
	}

	/// <summary>
	/// 更新战宠列表，同时更新页码。
	/// </summary>
	public void UpdateList()
	{
		 // The click sound plays on every rebuild, including the first one during construction.
		 GameEntry.GetComponent<SoundResourceComponent> ().PlaySoundEffect (SoundEffect.click,null);

		Dictionary<ulong,TPetInfos> pets = ((Avatar)KBEngine.KBEngineApp.app.player ()).PetsList;

		List<TPetInfos> plist = new List<TPetInfos> (pets.Values);

		petList.RemoveChildrenToPool ();
		if (propFilter.selectedPage == "All") 
		{
			foreach (var item in plist) 
			{
				((PetItem)petList.AddItemFromPool ()).PetInfo = item;
			}
		}
		else
		{
			foreach (var item in plist) 
			{
				if (item.GetProp () == propFilter.selectedPage)
					((PetItem)petList.AddItemFromPool ()).PetInfo = item;
			}
		}
		updatePageIndex ();
	}

	/// <summary>
	/// 更新页码
	/// </summary>
	void updatePageIndex()
	{
		// Rounds up to whole pages of three: 7 pets give 3 pages, 6 give 2.
		pageIndex.numItems = petList.numItems % 3 == 0? (petList.numItems / 3):(petList.numItems / 3 + 1);
		petList.scrollPane.currentPageX = 0;
		updatePagePointer ();
	}

	/// <summary>
	/// 更新当前页的指示
	/// </summary>
	void updatePagePointer()
	{
		// With no pages there is no indicator child to select.
		if (pageIndex.numItems == 0)
			return;
		for (int i = 0; i < pageIndex.numItems; i++) 
		{
			pageIndex.GetChildAt (i).asCom.GetController ("pointer").selectedIndex = 0;
		}

		pageIndex.GetChildAt (petList.scrollPane.currentPageX).asCom.GetController ("pointer").selectedIndex = 1;
	}

	/// <summary>
	/// 展开或者收回属性过滤器
	/// </summary>
	public void Switch()
	{
		// Cycles through the scroll controller's pages, wrapping to 0 after the last.
		scroll.selectedIndex = (scroll.selectedIndex + 1) % scroll.pageCount;
	}

	/// <summary>
	/// 收回属性过滤器
	/// </summary>
	public void Fold()
	{
		scroll.selectedIndex = 0;
	}

	/// <summary>
	/// 去除与该对象相关的所有注册方法
	/// </summary>
	public override void Dispose ()
	{
		base.Dispose ();
		KBEngine.Event.deregisterOut (this);
	}
}
