using System.Collections;
using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// Effect on the ultimate card. userData is { card Entity, kind }: kind 1 is the burst shown as
/// the card appears and hides after a second; kind 2 becomes the card's border glow, lit and hidden
/// with the card.
/// </summary>
public class XbattleBigSkillCardEffect : EntityLogic
{
    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        object[] data = userData as object[];
        XBattleCard card = ((Entity)data[0]).GetComponent<XBattleCard>();
        transform.parent = card.transform;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        if ((int)data[1] == 2)
        {
            gameObject.SetActive(card.border.activeSelf);
            card.border = gameObject;
        }
        else
        {
            StartCoroutine(hide());
        }
    }

    IEnumerator hide()
    {
        yield return new WaitForSeconds(1);
        GameEntry.GetComponent<EntityComponent>().HideEntity(Entity);
    }
}
