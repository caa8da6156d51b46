/*
 * A list cell for one skill card. Assigning SkillInfo redraws its icons and texts. Rolling over or
 * off the card opens or closes a CardAgent preview, and dragging it starts a CardAgent drag except
 * in the shop state. It listens for the "OnSkillUpdate" network event, refreshes itself when its
 * own skill's serial is updated, and unregisters on Dispose.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using GameFramework.Fsm;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public class CardItem : GComponent
{
    /// <summary>
    /// Config-screen state machine, checked so drags are refused while the shop state is current.
    /// </summary>
    IFsm<ConfigControl> iFsm;

    public TSkillInfos SkillInfo
    {
        get
        {
            return skillInfo;
        }

        set
        {
            skillInfo = value;
            // Every assignment redraws the card, and the redraw reads skillInfo directly, so the
            // value must not be null.
            onSetSkillInfo();
        }
    }

    TSkillInfos skillInfo;

    GLoader skillIcon;

    GLoader power;

    GLoader property;

    GLoader level;

    GTextField fare;

    GTextField skillName;

    GTextField description;

    Controller isNew;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        iFsm = GameEntry.GetComponent<FsmComponent>().GetFsm<ConfigControl>();

        isNew = GetController("isNew");
        skillIcon = GetChild("skillIcon").asLoader;
        power = GetChild("power").asLoader;
        property = GetChild("property").asLoader;
        level = GetChild("level").asLoader;
        fare = GetChild("fare").asTextField;
        skillName =GetChild("skillName").asCom.GetChild("text").asTextField;
        UITools.AdjustFormat(skillName, 0.1f, "DFPHaiBaoW12-GB");
        description = GetChild("description").asCom.GetChild("text").asTextField;
        UITools.AdjustFormat(description, 0.025f, "DFPHaiBaoW12-GB");
        description.autoSize = AutoSizeType.Height;
        description.width = 1500;
        onRollOver.Add(() =>
        {
            CardAgent.Agent.BeginTouch(this);
        });

        onRollOut.Add(() => {

           
            CardAgent.Agent.EndTouch();
            
        });


        draggable = true;
        onDragStart.Add(context =>
        {
            // Stops the built-in drag so the 3D card model carries the drag instead.
            context.PreventDefault();

            if(iFsm.CurrentState is ShopState)
            {
                return;
            }

            CardAgent.Agent.BeginDrag(skillInfo);
        });


        Controller language = GetChild("n30").asCom.GetController("language");
        // Only Chinese, English and Japanese set the page. Any other language leaves the
        // controller on its current page.
        switch (GameEntry.GetComponent<LocalizationComponent>().Language)
        {
            case GameFramework.Localization.Language.ChineseSimplified:
                language.selectedIndex = 0;
                break;
            case GameFramework.Localization.Language.English:
                language.selectedIndex = 1;
                break;
            case GameFramework.Localization.Language.Japanese:
                language.selectedIndex = 2;
                break;


        }
        KBEngine.Event.registerOut("OnSkillUpdate", this, "UpdateSkill");
    }

    void onSetSkillInfo()
    {
        // Resource names are built from the skill's values. For example, skill ID 12 loads
        // "card12" from the Config package.
        skillIcon.url = UIPackage.GetItemURL("Config", "card" + skillInfo.skillID);

        power.url = UIPackage.GetItemURL("Config", "power" + skillInfo.GetPower());
        property.url= UIPackage.GetItemURL("Config", "property" + skillInfo.GetProperty());
        level.url= UIPackage.GetItemURL("Config", "level" + skillInfo.skillLevel);
        fare.text = skillInfo.GetFare() + "";
        skillName.text = skillInfo.GetName();
        description.text = skillInfo.GetDescription();

        // Page 0 for a new skill, page 1 otherwise.
        isNew.selectedIndex = skillInfo.skillIsNew ? 0 : 1;
    }

    public void UpdateSkill(ulong serial)
    {

        // Every card receives each update, so only the one with the matching serial reloads its
        // data from the player's skill list.
        if(skillInfo.serial==serial)
        {
            SkillInfo = ((Avatar)KBEngine.KBEngineApp.app.player()).SkillList[serial];
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        KBEngine.Event.deregisterOut(this);
    }

}
