/*
 * Entity logic for a card trail effect. On init it parents itself under the first child of the
 * entity whose id arrives as userData, then registers itself with that entity's XBattleCard and
 * MagicCard, or else with its EnemyCard, and is placed at local zero. Each show starts it
 * inactive.
 */
using KBEngine;
using UnityEngine;
using UnityGameFramework.Runtime;

public class CardTrail_Effect : EntityLogic
{
    public CardTrail_Effect()
    {
    }

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
        // userData must be a boxed int; any other type makes this cast throw.
        int id = (int)userData;
            
            // Parenting happens before the position reset, so zero is relative to child 0.
            transform.parent = GameEntry.GetComponent<EntityComponent>().GetEntity(id).transform.GetChild(0);
        if (GameEntry.GetComponent<EntityComponent>().GetEntity(id).GetComponent<XBattleCard>() != null)
        {
            GameEntry.GetComponent<EntityComponent>().GetEntity(id).GetComponent<XBattleCard>().cardtrail = this.gameObject;
            GameEntry.GetComponent<EntityComponent>().GetEntity(id).GetComponent<MagicCard>().effect = this.gameObject;
        }
        else if(GameEntry.GetComponent<EntityComponent>().GetEntity(id).GetComponent<EnemyCard>() != null)
        {
            GameEntry.GetComponent<EntityComponent>().GetEntity(id).GetComponent<EnemyCard>().AddEffect(this.gameObject);
        }
        transform.localPosition = Vector3.zero;
    }

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        gameObject.SetActive(false);
    }
}
