/*
 * Clicking this object switches the ConfigControl FSM from its current state into ShopState.
 */
using GameFramework.Fsm;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;

public class Stone : MonoBehaviour, IPointerClickHandler
{
    private IFsm<ConfigControl> iFsm;

	// Use this for initialization
	void Start ()
    {
        iFsm = GameEntry.GetComponent<FsmComponent>().GetFsm<ConfigControl>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The FSM is fetched again at click time; the current state must derive from BaseFsmState.
        IFsm<ConfigControl> iFsm = GameEntry.GetComponent<FsmComponent>().GetFsm<ConfigControl>();
        ((BaseFsmState<ConfigControl>)iFsm.CurrentState).ChangeState<ShopState>(iFsm);
    }
}
