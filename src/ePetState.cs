/// <summary>
/// Pet states numbered 0–8 without gaps; eState_Idle=0 is the default value.
/// </summary>
public enum ePetState
{
    eState_Idle = 0,
    eState_Played = 1,
    ENTITY_STATE_DEAD = 2,
    ENTITY_STATE_PLAYED_IDLE = 3,
    ENTITY_STATE_Dizzy = 4,
    ENTITY_STATE_Run = 5,
    ENTITY_STATE_UseSkill = 6,
    ENTITY_STATE_DEAD_Remove = 7,
    ENTITY_STATE_HIT = 8,
}
