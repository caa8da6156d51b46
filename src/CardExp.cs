/*
 * Progress bar that shows a skill's level and its experience as "now/max", and fills to the
 * experience ratio as a percentage.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using UnityEngine.UI;

public class CardExp : GProgressBar
{
    GTextField exp;
    GTextField lv;

    public override void ConstructFromXML(FairyGUI.Utils.XML cxml)
    {
        base.ConstructFromXML(cxml);
        exp = GetChild("exp").asTextField;
        lv = GetChild("lv").asTextField;
    }

    public void DisplayInfo(int level,int expNow,int expMax)
    {
        lv.text = "Lv" + level;
        exp.text = expNow + "/" + expMax;
        // For example, 30 of 120 gives 25.
        value = ((double)expNow / (double)expMax) * 100;
    }
}
