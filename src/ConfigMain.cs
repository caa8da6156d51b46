/*
 * Shows one pet's details in a FairyGUI component: avatar, name, experience bar, eight property
 * slots, a special skill icon, eight skill card slots, three battle-pet slots and an advance
 * button. Assigning PetInfo redraws all of it through onSetPetInfo. EquipPet clicks and server
 * events assign it; the events are registered in ConstructFromXML and removed in Dispose.
 * ConstructFromXML must run first, because it fills the cards, pets, properties and other child
 * fields that onSetPetInfo reads. The EquipCard and EquipPet children cast their parent to
 * ConfigMain to reach PetInfo.
 */
using CALMENO;
using FairyGUI;
using FairyGUI.Utils;
using GameFramework;
using GameFramework.Localization;
using KBEngine;
using UnityGameFramework.Runtime;

public class ConfigMain : GComponent
{
    private EquipCard[] cards;
    private EquipPet[] pets;

    private GComponent petPage;
    private GComponent cardPage;
    /// <summary>
    /// Index 0 is the main property. ConstructFromXML draws it larger, and onSetPetInfo pairs slot
    /// i with GetProps()[i].
    /// </summary>
    private GComponent[] properties = new GComponent[8];

    private GComponent levelUp;

    //avatar
    private Avatar player;
    private GLoader avatar;
    public EquipPet[] Pets
    {
        get { return pets; }
    }

    private TPetInfos petInfo;

    const string propFontURL = "ui://yl6qm5s59jiv4n";

    private GTextField petName;
    private GTextField expText;
    private GProgressBar expBar;

    private GLoader uniqueIcon;
    private GLoader uniqueLevel;

    private TSkillInfos uniqueSkill;

    private Controller language;

    public TPetInfos PetInfo
    {
        get { return petInfo; }
        set
        {
            petInfo = value;
            onSetPetInfo();
        }
    }

    void onSetPetInfo()
    {
        // Every card is emptied first, so slots beyond the new pet's skill count end up blank in
        // both branches below.
        for (int i = 0; i < cards.Length; ++i)
        {
            cards[i].SkillInfo = null;
        }

        if (petInfo != null)
        {
            avatar.url = UIPackage.GetItemURL("Config", "o" + petInfo.petID);
            petName.text = petInfo.GetName();
            DRpet petRow =
                GameEntry.GetComponent<DataTableComponent>()
                    .GetDataTable<DRpet>()
                    .GetDataRow(petInfo.petID);
            // Finds the owned skill matching the pet row's first CluthSkill entry; if none
            // matches, uniqueSkill stays null.
            uniqueSkill = null;
            foreach (var serial in petInfo.petSkillLst)
            {
                // petSkillLst holds skill serials, which are used as keys into player.SkillList.
                // Only the first CluthSkill entry of the pet's data row is compared.
                if (petRow.CluthSkill[0] == player.SkillList[serial].skillID)
                {
                    uniqueSkill = player.SkillList[serial];
                    break;
                }
            }
            uniqueIcon.url = uniqueSkill == null
                ? null
                : UIPackage.GetItemURL("Config", "card" + uniqueSkill.skillID%10000);
            uniqueLevel.url = uniqueSkill == null
                ? null
                : UIPackage.GetItemURL("Config", "level" + uniqueSkill.skillLevel);
            expText.text = petInfo.petExp + "/" + petInfo.GetLevelUpExp();
            // The float cast makes the division fractional. For example, 30 exp of 120 needed
            // gives 0.25 × 100 = 25 on the bar.
            expBar.value = petInfo.petExp/(float) petInfo.GetLevelUpExp()*100;
            PetProp[] propsList = petInfo.GetProps();
            // GetProps must return at least properties.Length (eight) entries, because each slot i
            // reads propsList[i] directly.
            for (int i = 0; i < properties.Length; ++i)
            {
                properties[i].GetChild("background").asLoader.url = UIPackage.GetItemURL("Config",
                    "b" + propsList[i].Value);
                properties[i].GetChild("property").asLoader.url = UIPackage.GetItemURL("Config",
                    "o" + propsList[i].Name);
                properties[i].GetChild("value").asTextField.text = propsList[i].Value.ToString();
            }

            // The limit is the number of open card slots: levels 1, 2 and 3 give 6, 7 and 8. Any
            // other level keeps 0, which blocks every slot.
            int limit = 0;
            switch (petInfo.petLevel)
            {
                case 1:
                    limit = 6;
                    break;
                case 2:
                    limit = 7;
                    break;
                case 3:
                    limit = 8;
                    break;
            }

            for (int i = 0; i < cards.Length; ++i)
            {
                // Block index 0 is open and 1 is blocked. EquipCard shows tip 205 when a blocked
                // slot is clicked and refuses drops of loose skills into it.
                cards[i].Block.selectedIndex = i < limit ? 0 : 1;
            }

            // Gathers the pet's skills in petSkillLst order, skipping the one whose ID equals
            // GetUniqueSkillId(). It stops once the list holds limit entries, so at level 2 it
            // keeps the first seven.
            var addingList = new System.Collections.Generic.List<TSkillInfos>();
            foreach (var serial in petInfo.petSkillLst)
            {
                if (player.SkillList[serial].skillID != petInfo.GetUniqueSkillId())
                {
                    addingList.Add(player.SkillList[serial]);
                    if (addingList.Count == limit)
                    {
                        break;
                    }
                }
            }

            for (int i = 0; i < addingList.Count; ++i)
            {
                cards[i].SkillInfo = addingList[i];
            }

            // Only open slots get a highlight state: 0 when filled and 1 when empty. Blocked slots
            // keep whatever they showed before.
            for (int i = 0; i < limit; ++i)
            {
                cards[i].HighLight.selectedIndex = cards[i].SkillInfo != null ? 0 : 1;
            }

            // Empty pet slots are skipped. Occupied ones are marked 1 only when their serial
            // matches the shown pet.
            for (int i = 0; i < pets.Length; ++i)
            {
                if (pets[i].PetInfo == null)
                {
                    continue;
                }
                if (petInfo.serial == pets[i].PetInfo.serial)
                {
                    pets[i].Select.selectedIndex = 1;
                }
                else
                {
                    pets[i].Select.selectedIndex = 0;
                }
            }

            // The button has three states, chosen in order. State 0 applies while exp is below the
            // threshold and shows tip 203. State 1 applies when exp is enough but no owned skill
            // is the evolution card, and names that card. State 2 sends reqAdvance. onClick.Set
            // replaces the earlier handler, so each redraw leaves exactly one action.
            if (petInfo.petExp < petInfo.GetLevelUpExp())
            {
                for (int i = 0; i < levelUp.numChildren; ++i)
                {
                    levelUp.GetChildAt(i).asCom.GetController("state").selectedIndex = 0;
                }
                levelUp.onClick.Set(() =>
                {
                    Tooltip.Instance.Tip(LocalizationExtension.Get(GameEntry.GetComponent<LocalizationComponent>(), 203), string.Empty);
                    GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click_cannot);
                });
            }
            else if (!hasEvolutionCard())
            {
                // The magic row is looked up once at redraw time. The tooltip closure captures it
                // and reads dm.Name on each click.
                DRmagic dm =
                    GameEntry.GetComponent<DataTableComponent>()
                        .GetDataTable<DRmagic>()
                        .GetDataRow(petInfo.GetEvolutionCardId());
                for (int i = 0; i < levelUp.numChildren; ++i)
                {
                    levelUp.GetChildAt(i).asCom.GetController("state").selectedIndex = 1;
                }
                levelUp.onClick.Set(() =>
                {
                    Tooltip.Instance.Tip(
                        LocalizationExtension.Get(GameEntry.GetComponent<LocalizationComponent>(), 204) +
                        LocalizationExtension.Get(GameEntry.GetComponent<LocalizationComponent>(), dm.Name),
                        string.Empty);
                    GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click_cannot);
                });
            }
            else
            {
                for (int i = 0; i < levelUp.numChildren; ++i)
                {
                    levelUp.GetChildAt(i).asCom.GetController("state").selectedIndex = 2;
                }
                levelUp.onClick.Set(() =>
                {
                    player.reqAdvance(petInfo.serial);
                    GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click_correct);
                });
            }

            // The button is hidden at level 3, which is also the highest level that gets a card
            // limit above.
            levelUp.visible = petInfo.petLevel == 3 ? false : true;

            ConfigControl.Instance.UpdateCardList();
        }
        else
        {
            // With no pet the card slots are unblocked rather than locked. HighLight states are
            // left as they were.
            avatar.url = null;
            petName.text = null;
            expText.text = string.Empty;
            expBar.value = 0d;
            for (int i = 0; i < pets.Length; ++i)
            {
                pets[i].Select.selectedIndex = 0;
            }
            for (int i = 0; i < cards.Length; ++i)
            {
                cards[i].Block.selectedIndex = 0;
            }

            uniqueSkill = null;
            uniqueIcon.url = null;
            uniqueLevel.url = null;

            for (int i = 0; i < properties.Length; ++i)
            {
                properties[i].GetChild("background").asLoader.url = null;
                properties[i].GetChild("property").asLoader.url = null;
                properties[i].GetChild("value").asTextField.text = null;
            }

            levelUp.visible = false;
        }
    }

    GButton petButton, cardButton;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        // The player Avatar is cached here. Its SkillList, PetsList and BattlePetList back every
        // redraw and handler below.
        player = KBEngineApp.app.player() as Avatar;

        var expLbl = GetChild("expLabel").asCom.GetChild("text").asTextField;
        expLbl.text = "EXP";
        UITools.AdjustFormat(expLbl, 0.1f, "DFPHaiBaoW12-GB");

        avatar = GetChild("avatar").asLoader;

        uniqueIcon = GetChild("unique").asLoader;
        uniqueLevel = GetChild("uniqueLevel").asLoader;
        // On rollover, the hover preview shows the owned skill whose ID matches
        // GetUniqueSkillId(). Rollout ends it.
        uniqueLevel.onRollOver.Add(() =>
        {
            if (petInfo != null)
            {
                foreach (var serial in petInfo.petSkillLst)
                {
                    if (player.SkillList[serial].skillID == petInfo.GetUniqueSkillId())
                    {
                        CardAgent.Agent.BeginTouch(player.SkillList[serial]);
                    }
                }
            }
        });
        uniqueLevel.onRollOut.Add(() =>
        {
            CardAgent.Agent.EndTouch();
        });

        for (int i = 0; i < properties.Length; ++i)
        {
            properties[i] = GetChild("property" + i).asCom;
            // Slot 0 is scaled to 1.3 with isMain set to 1. The other seven are scaled to 0.7 with
            // isMain set to 0.
            properties[i].scale = (i == 0 ? 1.3f : 0.7f)*UnityEngine.Vector2.one;
            properties[i].GetController("isMain").selectedIndex = i == 0 ? 1 : 0;
            properties[i].onRollOver.Add(OnTouchCallback);
        }

        petName = GetChild("petName").asTextField;
        UITools.AdjustFormat(petName, 0.5f, "DFPHaiBaoW12-GB");
        petName.rotation = -90;
        expText = GetChild("expText").asCom.GetChild("text").asTextField;
        UITools.AdjustFormat(expText, 0.1f, "DFPHaiBaoW12-GB");
        expBar = GetChild("expBar").asProgress;

        // Each button tells ConfigControl to switch pages and plays a click sound.
        petButton = GetChild("n26").asButton;
        cardButton = GetChild("n27").asButton;

        petButton.onClick.Add(() =>
        {
            ConfigControl.Instance.SwitchPet();
            GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click);
        });
        cardButton.onClick.Add(() =>
        {
            ConfigControl.Instance.SwitchCard();
            GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click);
        });

        pets = new EquipPet[3];
        for (int i = 0; i < pets.Length; ++i)
        {
            // The `as` casts give null when a child is not of the expected type. The later loops
            // do not check for null.
            pets[i] = GetChild("pet" + i) as EquipPet;
        }

        cards = new EquipCard[8];
        for (int i = 0; i < 8; ++i)
        {
            cards[i] = GetChild("card" + i) as EquipCard;
        }

        levelUp = GetChild("LevelUp").asCom;
        language = GetController("language");
        // The handler is added before the initial language is chosen below, so a change from the
        // default index also reaches the two buttons and the advance button.
        language.onChanged.Add(() =>
        {
            petButton.GetController("language").selectedIndex = language.selectedIndex;
            cardButton.GetController("language").selectedIndex = language.selectedIndex;
            levelUp.GetController("language").selectedIndex = language.selectedIndex;
        });

        // Slot i shows BattlePetList[i]; slots past the list's count are emptied.
        for (int i = 0; i < pets.Length; ++i)
        {
            pets[i].PetInfo = (i < player.BattlePetList.Count) ? player.BattlePetList[i] : null;
        }

        // Other languages leave the controller at its default index.
        switch (GameEntry.GetComponent<LocalizationComponent>().Language)
        {
            case Language.ChineseSimplified:
                language.selectedIndex = 0;
                break;
            case Language.English:
                language.selectedIndex = 1;
                break;
            case Language.Japanese:
                language.selectedIndex = 2;
                break;
        }

        // Each event name is bound to a method by its name string, so the handler's name and
        // parameters must match what the event sends.
        Event.registerOut("OnPetUpdate", this, "UpdatePet");
        Event.registerOut("OnBattlePetsChange", this, "UpdateBattlePets");
        Event.registerOut("OnSetBattlePetsFail", this, "UpdateBattlePetsWhenFail");
        Event.registerOut("OnSetSkillFail", this, "UpdatePetWhenFail");
        Event.registerOut("OnAdvanceFail", this, "UpdatePetWhenFail");
    }

    void OnTouchCallback(EventContext ec)
    {
        // Property tips are shown only while the controller is touching and a pet is shown.
        if (petInfo != null && GvrController.IsTouching)
        {
            // If the sender is not found, the index stays 0 and the main property's tip is shown.
            int index = 0;
            for (int i = 0; i < properties.Length; ++i)
            {
                if (properties[i] == ec.sender)
                {
                    index = i;
                    break;
                }
            }

            var name = petInfo.GetProps()[index].Name;
            var value = petInfo.GetProps()[index].Value;

            CardOrderTip.Instance.Tip(name, value);
        }
    }

    bool hasEvolutionCard()
    {
        // Scans every owned skill by ID. It is only called from the non-null branch of
        // onSetPetInfo, so petInfo is set.
        foreach (var item in player.SkillList.Values)
        {
            if (item.skillID == petInfo.GetEvolutionCardId())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The battle slots are rebuilt from the server list, then the pet with serial `now` becomes
    /// the displayed pet.
    /// </summary>
    public void UpdateBattlePets(ulong before, ulong now)
    {
        for (int i = 0; i < pets.Length; ++i)
        {
            pets[i].PetInfo = (i < player.BattlePetList.Count) ? player.BattlePetList[i] : null;
        }

        PetInfo = player.PetsList[now];
    }

    /// <summary>
    /// Puts the slots back to the server's list and simulates a click on the first slot. EquipPet
    /// ignores the click when that slot is empty.
    /// </summary>
    public void UpdateBattlePetsWhenFail()
    {
        for (int i = 0; i < pets.Length; ++i)
        {
            pets[i].PetInfo = (i < player.BattlePetList.Count) ? player.BattlePetList[i] : null;
        }
        pets[0].onClick.Call();
    }

    /// <summary>
    /// Redraws only when the updated pet is the one on show.
    /// </summary>
    public void UpdatePet(ulong serial)
    {
        if (petInfo != null && petInfo.serial == serial)
        {
            PetInfo = player.PetsList[serial];
        }
    }

    /// <summary>
    /// Reloads the shown pet from PetsList. This restores card slots that EquipCard emptied when a
    /// drag started, once the server rejects the change.
    /// </summary>
    public void UpdatePetWhenFail()
    {
        if (petInfo != null)
        {
            PetInfo = player.PetsList[PetInfo.serial];
        }
    }

    /// <summary>
    /// Deregistration keeps the event system from calling into a disposed component.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        Event.deregisterOut(this);
    }


}
