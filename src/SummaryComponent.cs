/*
 * Builds a three-slot battle result panel from data nodes. For slot i it shows the "drop"+i count,
 * the pet icon and a starting bar value taken from the i-th child of "PetInBattle", whose name is
 * the pet's id. A coroutine then moves each bar for one second toward the pet's current exp over
 * its EvolutionEXP, and finally shows a slot's max image when the two are equal. Slots without a
 * drop node or a battle pet keep their defaults and leave exp and maxexp at 0.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using Random = UnityEngine.Random;
using System.Collections;
using System.Collections.Generic;
using UnityGameFramework.Runtime;
using CALMENO;
using GameFramework.Resource;
using GameFramework.Event;
using GameFramework;
using System;
using KBEngine;

public class SummaryComponent :GComponent
{
	private GTextField score;
	/// <summary>
	/// Length of the bar animation in seconds.
	/// </summary>
	const float slidetime=1;
	private GLoader[] loader = new GLoader[3];
	private GProgressBar[] bar = new GProgressBar[3];
	private GTextField[] drop= new GTextField[3];
	private GImage[] max = new GImage[3];
	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);
        DataNodeComponent comp = GameEntry.GetComponent<DataNodeComponent>();
		GameFramework.DataNode.IDataNode petInBattle = comp.GetNode ("PetInBattle");
		float[] maxexp = new float[3];
		float[] exp = new float[3];
		Dictionary<ulong,TPetInfos> dic = ((Avatar)KBEngineApp.app.player ()).PetsList;
		for (int i = 0; i < 3; i++) {
			loader[i] = GetChild ("loader" + (i+1).ToString ()).asLoader;
			bar[i] = GetChild ("blood" + (i+1).ToString ()).asProgress;
			drop [i] = GetChild ("drop" + (i+1).ToString ()).asTextField;
			bar [i].value = 0;
			drop [i].text = "X0";
			max [i] = GetChild ("max" + (i+1).ToString ()).asImage;
			max [i].displayObject.gameObject.SetActive (false);

			var textformat = drop [i].textFormat; 
			textformat.font = "DFPHaiBaoW12-GB";
			drop [i].textFormat = textformat;

			// A missing drop node skips the rest of the slot, so its icon and bar stay empty even
			// if a pet fought.
			var node = comp.GetNode ("drop" + i);
			if (node == null)
				continue;
			drop [i].text = "X" + node.GetData<VarInt> ().GetValue ().ToString ();
			// Fewer than three battle pets leaves the trailing slots without icons.
			if (i >= petInBattle.ChildCount)
				continue;
			// Child node names must be decimal pet ids; ulong.Parse throws on anything else.
			ulong pet = ulong.Parse (petInBattle.GetChild (i).Name);
			maxexp [i] = GameEntry.GetComponent<DataTableComponent>()
				.GetDataTable<CALMENO.DRpet>()
				.GetDataRow (x => x.Id == dic[pet].petID).EvolutionEXP;
			exp[i] =(float)((Avatar)KBEngineApp.app.player()).PetsList[pet].petExp;

			// The starting value is a fraction: the pet node's VarInt divided by the evolution
			// threshold, for example 50 / 200 = 0.25.
			bar[i].value = ((int)petInBattle.GetChild (i).GetData<VarInt> ().GetValue ()) / maxexp[i]; 
			loader [i].url = UIPackage.GetItemURL ("Config", "a" + dic [pet].petID);
		}
		score = GetChild("score").asTextField;
		var scoreformat = score.textFormat;
		scoreformat.font = UIPackage.GetItemURL ("win", "number");
		score.textFormat = scoreformat;
		if (comp.GetNode ("score") != null)
			score.text = comp.GetNode ("score").GetData<VarInt> ().GetValue ().ToString ();
		displayObject.cachedTransform.localPosition = new Vector3 (5.4f, -9.5f, -22.9f);
		displayObject.cachedTransform.localScale = Vector3.one * 0.174f;
		GameEntry.GetComponent<CoroutineComponent> ().StartCoroutine (slide(exp,maxexp));
	}
	private IEnumerator slide(float[] exp, float[] maxexp)
	{
		float start = Time.time;
		var startvalue = new double[]{ bar [0].value, bar [1].value, bar [2].value };
		while (Time.time-start<slidetime) {
			for (var i = 0; i < 3; i++) {
				// The bar moves between fractions and is scaled by 100. For example, a start of
				// 0.25 with exp 150 of 200 gives Lerp(0.25, 0.75, 0.5) × 100 = 50 at half time. A
				// maxexp of 0 makes the target 0.
				bar[i].value = Mathf.Lerp((float)startvalue[i], maxexp[i] != 0 ? exp[i] / maxexp[i] : 0, (Time.time-start) / slidetime)*100;
			}
			yield return 0;
		}
		for (var i = 0; i < 3; i++) {
			// The max marker needs exp to equal a nonzero threshold exactly.
			if (exp [i] == maxexp [i] && maxexp[i]!=0)
				max [i].displayObject.gameObject.SetActive (true);
		}
	}
}
