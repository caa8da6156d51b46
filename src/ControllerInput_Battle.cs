using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// Controller input in battle. During the fight the app button opens the surrender and pause
/// panel (GiveUp). Once the result shows (changestate) a click asks for a rematch (ClickBattleUI);
/// endinput closes the result when the answer is given (OnClickbattleend).
/// </summary>
public class ControllerInput_Battle : MonoBehaviour
{
    bool afterBattle;

    public void changestate()
    {
        afterBattle = true;
    }

    public void endinput()
    {
        afterBattle = false;
        GameEntry.GetComponent<EventComponent>().Fire(this, new ClickEventArgs((int)EventId.OnClickbattleend));
    }

    void Update()
    {
        if (afterBattle && GvrController.ClickButtonDown)
        {
            GameEntry.GetComponent<EventComponent>().Fire(this, new ClickEventArgs((int)EventId.ClickBattleUI));
        }
        else if (!afterBattle && GvrController.AppButtonDown)
        {
            GiveUp.instance.gameObject.SetActive(true);
        }
    }
}
