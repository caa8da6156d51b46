/*
 * Overhead status display that turns its parent toward the main camera and keeps a row-wrapped
 * grid of buff icons. Icons are BuffIcon wrappers around loaders, and they are reused. An icon
 * with a null url counts as free, and getBuffIcon hands out the first free one or creates a new
 * one. RemoveBuff shifts later icons back so the occupied icons stay packed at the front of the
 * list.
 */
using System.Collections.Generic;

using FairyGUI;

using UnityEngine;
using GameFramework.DataTable;
using CALMENO;
using UnityGameFramework.Runtime;

/// <summary>
/// 头顶状态组件
/// </summary>
public class HeadComponent : GComponent 
{
	List<BuffIcon> buffs;

	/// <summary>
	/// Icons per row; each icon is width/column wide and tall.
	/// </summary>
	int column = 5;

	#region override functions
	public override void ConstructFromXML (FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML (xml);
		buffs = new List<BuffIcon> ();

		displayObject.gameObject.transform.localPosition = new Vector3 (-36.0f, 6.0f, 0.0f);
		displayObject.gameObject.transform.localScale = Vector3.one * 0.15f;
	}

	protected override void OnUpdate ()
	{
		displayObject.gameObject.transform.parent.LookAt (Camera.main.transform);
		displayObject.gameObject.transform.parent.Rotate (Vector3.up * 180f);
	}
	#endregion

	/// <summary>
	/// 在数值框上移动头顶身位图标
	/// </summary>
	/// <param name="y">数值框的y</param>
	public void Offset(float y)
	{
		// Each unit of y raises the display by 70, so y 0.5 gives a height of 41.
		displayObject.gameObject.transform.localPosition = new Vector3 (-36.0f, 6.0f + 70.0f * y, 0.0f);
	}

	/// <summary>
	/// 增加BUFF图标
	/// </summary>
	/// <param name="id">BUFFid</param>
	public void AddBuff(ulong serial,int id)
	{
		DRbuff buff = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRbuff>().GetDataRow(id);
		string url = UIPackage.GetItemURL("Head", buff.icon);
		// A buff whose icon is not found in the Head package gets no icon.
		if (url == null)
			return;
		BuffIcon icon = getBuffIcon();
		icon.AddBuff (serial, id);
	}

	/// <summary>
	/// 去除对应buff图标
	/// </summary>
	/// <param name="serial"></param>
	public void RemoveBuff(ulong serial)
	{
		int index = 0;
		for(; index < buffs.Count; index++)
		{
			if (buffs [index].Serial == serial)
			{
				buffs [index].RemoveBuff ();
				break;
			}
		}
		// Stops when the serial was not found (index equals Count) or was on the last icon, since
		// nothing follows to shift.
		if (index >= buffs.Count - 1)
			return;
		// Copies each following occupied icon one slot back: with A, B and C occupied and B
		// removed, C moves into B's slot, and C's old slot is cleared below.
		while (buffs [index + 1].HasBuff) 
		{
			buffs [index].Serial = buffs [index + 1].Serial;
			buffs [index].Loader.url = buffs [index + 1].Loader.url;
			index++;

			if (index == buffs.Count - 1)
				break;
		}

		buffs [index].RemoveBuff ();
	}

	/// <summary>
	/// 获得一个空的BUFF图标
	/// </summary>
	/// <returns></returns>
	BuffIcon  getBuffIcon()
	{
		for (int i = 0; i < buffs.Count; i++)
		{
			if (!buffs [i].HasBuff)
				return buffs [i];
		}

		BuffIcon icon = new BuffIcon ();
		
		icon.Loader.size = Vector2.one * width / column;

		icon.Loader.fill = FillType.Scale;

		AddChild (icon.Loader);

		// With width 100 and 5 columns each step is 20: the first icon sits at (0,-20), the next
		// four step right by 20, and the sixth starts a new row at (0,-40).
		if (buffs.Count == 0)
			icon.Loader.SetPosition(0,-width / column,0);
		else if (buffs.Count % column == 0)
			icon.Loader.SetPosition (0, -(buffs.Count / column + 1) * width / column, 0);
		else
			icon.Loader.SetPosition (buffs [buffs.Count - 1].Loader.x + width / column, buffs [buffs.Count - 1].Loader.y, 0);
		
		buffs.Add (icon);

		return icon;
	}

}

/// <summary>
/// BUFF图标
/// </summary>
public class BuffIcon
{
	/// <summary>
	/// BUFF加载器
	/// </summary>
	GLoader loader;

	public BuffIcon()
	{
		loader = new GLoader ();
	}

	/// <summary>
	/// BUFF的序列号
	/// </summary>
	/// <value>The serial.</value>
	public ulong Serial { get; set; }

	public GLoader Loader {
		get {
			return loader;
		}
	}

	/// <summary>
	/// 判断当前图标是否有BUFF
	/// </summary>
	public bool HasBuff 
	{
		get {
			return loader.url != null;
		}
	}

	/// <summary>
	/// 增加BUFF图标
	/// </summary>
	/// <param name="s"></param>
	/// <param name="i"></param>
	public void AddBuff(ulong s,int i)
	{
		Serial = s;
		DRbuff buff = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRbuff>().GetDataRow(i);
		loader.url = UIPackage.GetItemURL("Head", buff.icon);
	}

	/// <summary>
	/// 去除图标
	/// </summary>
	public void RemoveBuff()
	{
		loader.url = null;
	}

}
