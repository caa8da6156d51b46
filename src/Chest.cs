/*
 * Handles pointer input on one chest model and passes enter, click and exit to the ChestControl on
 * its parent, gated by the Animator state. Child 2 is a glow effect shown while the player's score
 * reaches the current chest's threshold; it is refreshed whenever the item-change event fires.
 * Open plays an explosion effect and requests the chest's rewards from the server.
 */
using CALMENO;
using DG.Tweening;
using KBEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;

public class Chest : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
	Animator anim;
	ChestControl cc;
	Avatar player;
    private void Awake()
    {
		player = KBEngineApp.app.player() as Avatar;
		anim = GetComponent<Animator>();
    }
    void Start()
	{
		cc = transform.parent.GetComponent<ChestControl>();
	}

    private void OnEnable()
    {
		SetEffect();
		KBEngine.Event.registerOut("OnItemChange", this, "SetEffect");
    }
	private void OnDisable()
	{
		KBEngine.Event.deregisterOut(this);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// Hover info is shown only while the chest is in its closed state.
		if (!anim.GetCurrentAnimatorStateInfo(0).IsName("close"))
			return;
		cc.PointerEnterCallback();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Clicks on an already open chest are ignored.
		if (anim.GetCurrentAnimatorStateInfo(0).IsName("open"))
			return;
		cc.PointerClickCallback(anim);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		cc.PointerExitCallback();
	}

	public void Open()
    {
		// Stops score updates so the glow stays off once the chest has been opened.
		KBEngine.Event.deregisterOut("OnItemChange", this, "SetEffect");
		transform.GetChild(2).gameObject.SetActive(false);
		if (!GameEntry.GetComponent<EntityComponent>().HasEntityGroup("explode"))
        {
			GameEntry.GetComponent<EntityComponent>().AddEntityGroup("explode", 0f, 0, 0f, 0);
		}
		GameEntry.GetComponent<EntityComponent>().ShowEntity<DieAwayLogic>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/SFX/Effects/Prefab_Y/EF_BaoXiang.prefab", "explode", transform);
		// The server replies through the events that ChestControl registers, which call its
		// Success or Fail.
		player.reqMatchChests(player.CurrentChestId);
	}
	public void Revert()
    {
        // Resetting to "close" happens before deactivation so the chest reappears closed.
        if (gameObject.activeSelf)
            anim.Play("close");
		gameObject.SetActive(false);
    }
    public void SetEffect()
    {
		var chest = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRPvpBonus>()[player.CurrentChestId];
		// The effect stays hidden when no table row matches the current chest id.
		transform.GetChild(2).gameObject.SetActive(chest != null && player.Score >= chest.Soure);
	}
}
