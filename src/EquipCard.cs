/*
 * Represents one skill card slot inside ConfigMain. Assigning SkillInfo redraws the icon, power,
 * property, level, fare, name and description, or blanks them and sets hasCard to 0 when null.
 * Starting a drag hands the skill to CardAgent and empties the slot. Dropping on the slot either
 * returns a card locally or asks the server through player.reqSetSkill, passing 1 for an empty
 * target and 3 for an occupied one. ConfigMain drives the Block and HighLight controllers, and
 * OnSkillUpdate events refresh the slot from player.SkillList.
 */
using CALMENO;
using FairyGUI;
using FairyGUI.Utils;
using KBEngine;
using UnityGameFramework.Runtime;

public class EquipCard : GComponent
{
    private Avatar player;

    private TSkillInfos skillInfo;
    private Controller block;
    private Controller hasCard;
    private Controller highLight;
    private GLoader skillIcon;
    private GLoader power;
    private GLoader property;
    private GLoader level;
    private GTextField fare;
    private GTextField skillName;
    private GTextField description;

    public Controller Block
    {
        get { return block; }
    }

    public Controller HighLight
    {
        get { return highLight; }
    }

    public TSkillInfos SkillInfo
    {
        get { return skillInfo; }
        set
        {
            skillInfo = value;
            onSetSkillInfo();
        }
    }

    private void onSetSkillInfo()
    {
        if (skillInfo == null)
        {
            hasCard.selectedIndex = 0;
            skillIcon.url = null;
            power.url = null;
            property.url = null;
            level.url = null;
            fare.text = null;
            skillName.text = null;
            description.text = null;
        }
        else
        {
            hasCard.selectedIndex = 1;
            skillIcon.url = UIPackage.GetItemURL("Config", "card" + skillInfo.skillID);
            power.url = UIPackage.GetItemURL("Config", "power" + skillInfo.GetPower());
            property.url = UIPackage.GetItemURL("Config", "property" + skillInfo.GetProperty());
            level.url = UIPackage.GetItemURL("Config", "level" + skillInfo.skillLevel);
            fare.text = skillInfo.GetFare().ToString();
            skillName.text = skillInfo.GetName();
            description.text = skillInfo.GetDescription();
        }
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        player = KBEngineApp.app.player() as Avatar;

        skillIcon = GetChild("skillIcon").asLoader;
        hasCard = GetController("hasCard");
        block = GetController("block");
        highLight = GetController("highLight");
        power = GetChild("power").asLoader;
        property = GetChild("property").asLoader;
        level = GetChild("level").asLoader;
        fare = GetChild("fare").asTextField;

        skillName = GetChild("skillName").asCom.GetChild("text").asTextField;
        UITools.AdjustFormat(skillName, 0.1f, "DFPHaiBaoW12-GB");
        description = GetChild("description").asCom.GetChild("text").asTextField;
        UITools.AdjustFormat(description, 0.025f, "DFPHaiBaoW12-GB");
        description.autoSize = AutoSizeType.Height;
        // A fixed 1500 width with height auto-sizing makes long descriptions wrap and grow
        // downward instead of widening the card.
        description.width = 1500;
        onClick.Add(() =>
        {
            // Only blocked slots react to a plain click, with tip 205 and the refusal sound.
            if (block.selectedIndex == 1)
            {
                Tooltip.Instance.Tip(LocalizationExtension.Get(GameEntry.GetComponent<LocalizationComponent>(), 205),
                    string.Empty);
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click_cannot);
            }
        });
        onRollOver.Add(onRollOverCallback);
        onRollOut.Add(() =>
        {
            CardAgent.Agent.EndTouch();
        });

        onDragStart.Add(onDragStartCallback);
        onDrop.Add(onDropCallback);
        draggable = true;

        Event.registerOut("OnSkillUpdate", this, "UpdateSkill");
    }


    private void onRollOverCallback()
    {
        // Empty slots show no hover preview.
        if (skillInfo == null)
        {
            return;
        }
        CardAgent.Agent.BeginTouch(this);
    }

    void onDragStartCallback(EventContext ec)
    {
        // PreventDefault stops FairyGUI's own drag so CardAgent can carry the card. The slot is
        // emptied at once, and a server rejection restores it through
        // ConfigMain.UpdatePetWhenFail.
        ec.PreventDefault();
        if (skillInfo != null)
        {
            CardAgent.Agent.BeginDrag(skillInfo, this);
            SkillInfo = null;
        }
    }


    void onDropCallback(EventContext ec)
    {
        // Drops are ignored while ConfigMain shows no pet.
        if (((ConfigMain) parent).PetInfo == null)
        {
            return;
        }

        if (ec.data is EquipCard)
        {
            var card = ec.data as EquipCard;

            // An EquipCard as drop data gets CardAgent's skill back locally when this slot is
            // empty, and no request is sent. Otherwise the request passes this slot's skill serial
            // with mode 3 and the dragged skill's serial.
            if (skillInfo == null)
            {
                card.SkillInfo = CardAgent.Agent.SkillInfo;
            }
            else
            {
                player.reqSetSkill(((ConfigMain) parent).PetInfo.serial, skillInfo.serial, 3,
                    CardAgent.Agent.SkillInfo.serial);
            }
        }
        if (ec.data is TSkillInfos)
        {
            var info = ec.data as TSkillInfos;

            // A loose skill replaces this slot's skill with mode 3 when the slot is filled. It is
            // placed with mode 1 and 0 when the slot is empty and open. An empty blocked slot
            // sends nothing.
            if (skillInfo != null)
            {
                player.reqSetSkill(((ConfigMain) parent).PetInfo.serial, skillInfo.serial, 3, info.serial);
            }
            else if (block.selectedIndex == 0)
            {
                player.reqSetSkill(((ConfigMain) parent).PetInfo.serial, info.serial, 1, 0);
            }
        }

        // The replace sound plays for every drop once a pet is shown, even when no request was
        // sent.
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.card_replace);
    }


    public void UpdateSkill(ulong serial)
    {
        // Only the slot holding the updated serial reloads itself from player.SkillList.
        if (skillInfo != null && skillInfo.serial == serial)
        {
            SkillInfo = player.SkillList[serial];
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        Event.deregisterOut(this);
    }

    /// <summary>
    /// Rank mode turns off dragging, dropping and skill-update events. Hover previews and the
    /// blocked-slot tip still work.
    /// </summary>
    public void SetAsRankMode()
    {
        draggable = false;
        onDrop.Clear();
        Event.deregisterOut(this);
    }
}
