/*
 * Base for ChestsSystem and CombatPropertys; adds nothing to KBEngine's Entity.
 */
using UnityEngine;
using KBEngine;
public class GameObj : Entity
{
    public GameObj()
    {
    }

}
