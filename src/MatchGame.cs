/*
 * A UI form that shows the player's total score, up to three battle pet icons and a ranking
 * button. OnOpen finds the child widgets and reads "totalscore" from the data node. It then fills
 * the pet slots, wires the ranking click and subscribes to the score, battle-pet-change and
 * raycaster events; OnClose recycles the cached icons and undoes those subscriptions. Pet icons
 * come from the icon cache or from an async load whose success callback fills both the slot and
 * the cache. Opening ranking or clicking a pet disables the GVR raycaster, and the
 * ENABLE_GVR_RAYCASTER event turns it back on.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataNode;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Resource;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using UnityEngine.Events;

public class MatchGame : UIFormLogic
{
    private Button ranking;
    private Text score;
    /// <summary>
    /// Pet textures keyed by pet ID string. LoadPrefabSuccess fills it, UpdatePetIcon reads it, and
    /// OnClose recycles every entry and empties it.
    /// </summary>
    private Dictionary<string, Texture> icon = new Dictionary<string, Texture>();
    /// <summary>
    /// Three slots found under "pet1" to "pet3"; slot i shows entry i of the avatar's
    /// BattlePetList.
    /// </summary>
    private RawImage[] pets;
    private GameObject[] island;
    /// <summary>
    /// Disabled whenever a pet click or the ranking panel takes over input; only EnableRaycaster
    /// turns it back on.
    /// </summary>
    private GvrPointerGraphicRaycaster raycaster;

    /// <summary>
    /// Caches the loaded texture under the text between "/a" and ".png", so
    /// "Assets/UI/Avatar/a12.png" is stored as "12", the same key UpdatePetIcon looks up by petID.
    /// A second load of the same icon replaces the cached texture.
    /// </summary>
    private void LoadPrefabSuccess(string assetName, object asset, float duration, object userData)
    { 
        // userData is the RawImage passed to LoadAsset in UpdatePetIcon, so the texture lands in
        // the slot that requested it.
        RawImage ri = userData as RawImage;
        ri.texture = (Texture)asset;
        icon[
            assetName.Substring(
                assetName.LastIndexOf("/") + 2,
                assetName.LastIndexOf(".png") - assetName.LastIndexOf("/") - 2)] =
            (Texture)asset;
    }

    private void LoadPrefabFailure(string assetName, LoadResourceStatus status, string errorMessage, object userData)
    {
        RawImage ri = userData as RawImage;
        // Nothing is cached on failure, so the next UpdatePetIcon shows the slot again and retries
        // the load.
        ri.gameObject.SetActive(false);
    }

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);

        transform.localScale = new Vector3(0.00082f, 0.00082f, 0.00082f);

        score = transform.FindChild("score").GetComponent<Text>();
        ranking = transform.FindChild("Ranking").GetComponent<Button>();


        pets = new RawImage[3];
        island = new GameObject[3];
        
        raycaster = GetComponent<GvrPointerGraphicRaycaster>();

        // i runs 1 to 3 to match the child names, and the arrays use i-1. GetOrAddComponent keeps
        // reopening from stacking a second island component.
        for (int i = 1; i < 4; i++)
        {
            pets[i-1] = transform.FindChild("pet"+i).GetChild(0).GetComponent<RawImage>();
            island[i - 1] = transform.FindChild("map").GetChild(i - 1).GetChild(1).gameObject;
            island[i - 1].GetOrAddComponent<global::island>();
        }



        // Without a "totalscore" node the text keeps whatever it held until a SetScore event
        // arrives.
        if (GameEntry.GetComponent<DataNodeComponent>().GetNode("totalscore")!=null)
        {
            score.text = GameEntry.GetComponent<DataNodeComponent>().GetData<VarInt>("totalscore").GetValue().ToString(); ;
        }


        UpdatePetIcon();


        ranking.onClick.AddListener(
            () =>
            {
                IDataNode node = GameEntry.GetComponent<DataNodeComponent>().GetNode("battled");
                // Ranking opens only when the "battled" node exists and holds true; otherwise a
                // tooltip shows localized entry 224 and a refusal sound plays.
                if (node != null && node.GetData<VarBool>().Value)
                {
                    RankControl.Instance.Open();
                    raycaster.enabled = false;
                    GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click_correct);
                }
                else
                {
                    Tooltip.Instance.Tip(GameEntry.GetComponent<LocalizationComponent>().Get(224));
                    GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click_cannot);
                }
            });

        GameEntry.GetComponent<EventComponent>().Subscribe((EventId)GameEventId.SetScore, OnSetScore);
        // The handler is bound by its name string, so it must match UpdateBattlePets exactly.
        KBEngine.Event.registerOut("OnBattlePetsChange", this, "UpdateBattlePets");
        GameEntry.GetComponent<EventComponent>().Subscribe((EventId)GameEventId.ENABLE_GVR_RAYCASTER, EnableRaycaster);
    }

    void OnSetScore(object sender, GameEventArgs e)
    {
        OnSetScoreEventArgs eventData = e as OnSetScoreEventArgs;
        score.text = eventData.score.ToString();
    }

    /// <summary>
    /// For each of the three slots, the slot is hidden when BattlePetList is too short; with two
    /// pets, slot 2 is hidden because 2 &lt; 3. Otherwise the slot is shown, given a cached or
    /// newly loaded icon, and given one click listener.
    /// </summary>
    public void UpdatePetIcon()
    {
        var player = KBEngine.KBEngineApp.app.player() as Avatar;

        for (int i = 0; i < 3; i++)
        {
           
              if (player.BattlePetList.Count < i + 1)
                {
                    
                    pets[i].gameObject.SetActive(false);
                }
                else
                {
                    pets[i].gameObject.SetActive(true);
                    // A per-iteration copy is needed because a lambda capturing i would see its
                    // final value 3 in every listener.
                    int index = i;
                    if (icon.ContainsKey(player.BattlePetList[i].petID.ToString()))
                    {
                        pets[i].texture = icon[player.BattlePetList[i].petID.ToString()];
                    }
                    else
                    {
                        GameEntry.GetComponent<ResourceComponent>().LoadAsset(
                            "Assets/UI/Avatar/a" + player.BattlePetList[i].petID + ".png",
                            new LoadAssetCallbacks(LoadPrefabSuccess, LoadPrefabFailure),
                            pets[i]);
                    }
                    // Clearing before adding keeps one listener per slot, even though this runs on
                    // every pet change.
                    if (pets[i].GetComponent<Button>().onClick != null)
                    {
                        pets[i].GetComponent<Button>().onClick.RemoveAllListeners();
                    }
                    pets[i].GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // The click moves the ConfigControl FSM into IslandState, then invokes the
                        // matching pet button in ConfigControl's config. The current state must
                        // derive from BaseFsmState.
                        IFsm<ConfigControl> iFsm = GameEntry.GetComponent<FsmComponent>().GetFsm<ConfigControl>();
                        ((BaseFsmState<ConfigControl>)iFsm.CurrentState).ChangeState<IslandState>(iFsm);
                        ConfigControl.Instance.Config.Pets[index].onClick.Call();
                        raycaster.enabled = false;
                    });
                }
        }
    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        // Keys 1 and 3 send a match request with that number and store the same value as
        // "BattleMode".
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            var player = KBEngine.KBEngineApp.app.player() as Avatar;
            player.reqJoinMatchs(1);
            GameEntry.GetComponent<DataNodeComponent>().SetData<VarULong>("BattleMode", 1);
        }
        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            var player = KBEngine.KBEngineApp.app.player() as Avatar;
            player.reqJoinMatchs(3);
            GameEntry.GetComponent<DataNodeComponent>().SetData<VarULong>("BattleMode", 3);
        }
    }

    void OnDestroy()
    {
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);

        // Each cached texture is given back to the resource component, and the cache is emptied so
        // the next open loads the icons again.
        foreach (var v in icon)
        {
            GameEntry.GetComponent<ResourceComponent>().Recycle(v.Value);
        }
        icon.Clear();
        // OnOpen adds the ranking listener again, so it is removed here to keep clicks from stacking.
        ranking.onClick.RemoveAllListeners();
        GameEntry.GetComponent<EventComponent>().Unsubscribe((EventId)GameEventId.SetScore, OnSetScore);
        // This removes the KBEngine registrations held by this object, including
        // OnBattlePetsChange.
        KBEngine.Event.deregisterOut(this);

        GameEntry.GetComponent<EventComponent>().Unsubscribe((EventId)GameEventId.ENABLE_GVR_RAYCASTER, EnableRaycaster);
    }

    public void UpdateBattlePets(ulong before,ulong now)
    {
        // Both values are ignored; any change redraws all three slots.
        UpdatePetIcon();
    }

    void EnableRaycaster(object sender, GameEventArgs arg)
    {
        raycaster.enabled = true;
    }
}
